/*
 * Keeps the player's credits as one invariant-culture integer in save.dat under the persistent
 * data path.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

// Serialized Save

[System.Serializable]
public class GameSave
{
    public int Credits = 15;

    public static GameSave Load()
    {
        if (File.Exists(Application.persistentDataPath + "/save.dat"))
		{
			GameSave gameSave = new GameSave();
			int credits;
			// A missing file or text that does not parse leaves the default of 15 credits.
			if (int.TryParse(File.ReadAllText(Application.persistentDataPath + "/save.dat"), NumberStyles.Integer, CultureInfo.InvariantCulture, out credits))
			{
				gameSave.Credits = credits;
			}
			return gameSave;
		}
        return new GameSave();
    }

    public void Save()
    {
		File.WriteAllText(Application.persistentDataPath + "/save.dat", Credits.ToString(CultureInfo.InvariantCulture));
    }
}
