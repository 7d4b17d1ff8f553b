/*
 * Shows one save file's name and last write time in a list row; Delete removes that save by its
 * file name, then destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

namespace BayatGames.SaveGamePro.Examples
{
	public class ListItem : MonoBehaviour
	{

		public Text nameText;
		public Text dateText;
		public FileInfo file;

		void Start ()
		{
			nameText.text = file.Name;
			dateText.text = file.LastWriteTime.ToString();
		}

		public void Delete ()
		{
			BayatGames.SaveGamePro.SaveGame.Delete ( file.Name );
			Destroy ( gameObject );
		}
	}
}
