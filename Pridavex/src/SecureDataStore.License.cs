/// <summary>
/// The license answer: {"accepted"} in the file "license", encrypted like the session.
/// </summary>
internal static partial class SecureDataStore
{
    public static void SaveLicense(CryptoKeySource keySource, bool accepted)
    {
        Write(GetFileName(keySource.ID, "license"), keySource, new Payload().Add("accepted", accepted), new WriteCallback(WriteNode));
    }

    public static bool ReadLicense(CryptoKeySource keySource)
    {
        bool accepted = false;
        TryRead(GetFileName(keySource.ID, "license"), keySource, reader => accepted = Payload.Parse(reader.ReadToEnd()).GetValue("accepted", (string) null).StringValue() == "true");
        return accepted;
    }
}
