/*
 * Declares a disposable binder that extends IParameterSet with typed setters, each taking the
 * parameter's name and a value of one kind, plus calls to set an empty value or clear a named
 * parameter.
 */
using System;

internal interface IParameterBinder : IDisposable, IParameterSet
{
	/// <summary>
	/// Takes a DBNull argument even though DBNull has only one instance, DBNull.Value.
	/// </summary>
	void SetNull(string name, System.DBNull value);
	void SetString(string name, string value);
	void SetInt32(string name, int value);
	void SetUInt32(string name, uint value);
	void SetInt64(string name, long value);
	void SetUInt64(string name, ulong value);
	void SetSingle(string name, float value);
	void SetDouble(string name, double value);
	void SetDecimal(string name, decimal value);
	void SetDateTime(string name, DateTime value);
	/// <summary>
	/// Unlike SetDateTime, it also takes a DateTimeEncoding that chooses among that enum's five
	/// members.
	/// </summary>
	void SetDateTimeEncoded(string name, DateTime value, DateTimeEncoding encoding);
	void SetTimeSpan(string name, TimeSpan value);
	void SetBoolean(string name, bool value);
	void SetGuid(string name, Guid value);
	void SetEmpty(string name);
	void ClearParameters(string name);
}
