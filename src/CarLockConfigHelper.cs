/*
 * Reads the car lock config that CarSelectionManager writes (a JSON array of
 * CarUnlockConfiguration) back into its entries.
 */
using JsonFx.Json;

public class CarLockConfigHelper
{
	public static CarUnlockConfiguration[] Decode(string json)
	{
		return new JsonReader(json).Deserialize<CarUnlockConfiguration[]>();
	}
}
