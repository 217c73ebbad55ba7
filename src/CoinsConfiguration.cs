/*
 * The player's coins and race cash as StoreManager saves them in PlayerPrefs (JSON of the public
 * fields). Each setter also stores hash, the MD5 of the values with the salt and the device id
 * given to the constructor; the parameterless constructor is the one the JSON reader uses.
 */
[System.Serializable]
public class CoinsConfiguration
{
	public int coins;
	public long cash;
	public string hash = string.Empty;
	
	[System.NonSerialized]
	private string salt = string.Empty;
	[System.NonSerialized]
	private string deviceId = string.Empty;
	
	public CoinsConfiguration()
	{
	}
	
	public CoinsConfiguration(string salt, string deviceId)
	{
		this.salt = salt;
		this.deviceId = deviceId;
		UpdateHash();
	}
	
	public virtual int GetCoins()
	{
		return coins;
	}
	
	public virtual void SetCoins(int value)
	{
		coins = value;
		UpdateHash();
	}
	
	public virtual long GetCash()
	{
		return cash;
	}
	
	public virtual void SetCash(long value)
	{
		cash = value;
		UpdateHash();
	}
	
	private void UpdateHash()
	{
		hash = Md5.Md5Sum(coins + Common.SPLIT_TOKEN + cash + Common.SPLIT_TOKEN + salt + Common.SPLIT_TOKEN + deviceId);
	}
}
