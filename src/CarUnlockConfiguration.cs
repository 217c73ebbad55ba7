/*
 * One car's saved store state as CarSelectionManager keeps it in PlayerPrefs (JSON of the public
 * fields): unlocked, body, specular and antenna colours, wheel set and the car's IAP id. Each
 * setter also stores hash, the MD5 of all values with the salt and the device id given to the
 * constructor. CheckIsValid recomputes it for a read-back entry: an entry that was altered, or that
 * comes from another device, is not valid.
 */
using System.Globalization;

[System.Serializable]
public class CarUnlockConfiguration
{
	public bool unlocked;
	public float color_r;
	public float color_g;
	public float color_b;
	public float spec_color_r;
	public float spec_color_g;
	public float spec_color_b;
	public float antenna_color_r;
	public float antenna_color_g;
	public float antenna_color_b;
	public int wheelSet;
	public string iap_id = string.Empty;
	public string hash = string.Empty;
	
	[System.NonSerialized]
	private string salt = string.Empty;
	[System.NonSerialized]
	private string deviceId = string.Empty;
	[System.NonSerialized]
	private bool isValid;
	
	public CarUnlockConfiguration()
	{
	}
	
	public CarUnlockConfiguration(string salt, string deviceId)
	{
		this.salt = salt;
		this.deviceId = deviceId;
		UpdateHash();
	}
	
	public virtual void SetUnlocked(bool value) { unlocked = value; UpdateHash(); }
	public virtual void SetColorR(float value) { color_r = value; UpdateHash(); }
	public virtual void SetColorG(float value) { color_g = value; UpdateHash(); }
	public virtual void SetColorB(float value) { color_b = value; UpdateHash(); }
	public virtual void SetSpecularColorR(float value) { spec_color_r = value; UpdateHash(); }
	public virtual void SetSpecularColorG(float value) { spec_color_g = value; UpdateHash(); }
	public virtual void SetSpecularColorB(float value) { spec_color_b = value; UpdateHash(); }
	public virtual void SetAntennaColorR(float value) { antenna_color_r = value; UpdateHash(); }
	public virtual void SetAntennaColorG(float value) { antenna_color_g = value; UpdateHash(); }
	public virtual void SetAntennaColorB(float value) { antenna_color_b = value; UpdateHash(); }
	public virtual void SetWheelSetIndex(int value) { wheelSet = value; UpdateHash(); }
	public virtual void SetIAPId(string value) { iap_id = value; UpdateHash(); }
	
	public virtual void CheckIsValid(string salt, string deviceId)
	{
		isValid = hash != null && hash.Equals(ComputeHash(salt, deviceId));
	}
	
	public virtual bool GetIsValid()
	{
		return isValid;
	}
	
	private void UpdateHash()
	{
		hash = ComputeHash(salt, deviceId);
	}
	
	private string ComputeHash(string salt, string deviceId)
	{
		string[] values = {
			unlocked.ToString(),
			color_r.ToString("R", CultureInfo.InvariantCulture),
			color_g.ToString("R", CultureInfo.InvariantCulture),
			color_b.ToString("R", CultureInfo.InvariantCulture),
			spec_color_r.ToString("R", CultureInfo.InvariantCulture),
			spec_color_g.ToString("R", CultureInfo.InvariantCulture),
			spec_color_b.ToString("R", CultureInfo.InvariantCulture),
			antenna_color_r.ToString("R", CultureInfo.InvariantCulture),
			antenna_color_g.ToString("R", CultureInfo.InvariantCulture),
			antenna_color_b.ToString("R", CultureInfo.InvariantCulture),
			wheelSet.ToString(CultureInfo.InvariantCulture),
			iap_id,
			salt,
			deviceId
		};
		return Md5.Md5Sum(string.Join(Common.SPLIT_TOKEN, values));
	}
}
