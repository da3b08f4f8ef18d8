/*
 * Kinds of game item (non-consumable or consumable coin pack) and the lists that game items come
 * from.
 */
namespace Pridavex.CoreSocial.API.Model
{
	public enum GameItemKind
	{
        Nonconsumable,
        ConsumableCoinPack
	}

    public enum GameItemsList
	{
        Local,
        CoinPacks,
        DownloadableContent,
        DownloadableContentForAllGameVersions
	}
}
