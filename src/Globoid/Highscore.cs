/*
 * Keeps a fixed-size table of scores ordered by Level, highest first, and stores it as XML in a
 * file inside a storage container. The constructor fills every slot with an "Unknown" level-0
 * entry through Add. Load returns that default table when the device is null, the file is missing,
 * trial mode is on, or reading fails. Save overwrites the file and ignores any error.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Globoid {
	public class Highscore {
		private const string HighScoreFilename = "highscores.sav";
		private const string ContainerName = "Globoid";
		/// <summary>
		/// Number of slots; each new instance sizes its scores array from this value when it is
		/// created.
		/// </summary>
		public static int MaxHighScore = 5;
		public ScoreTuple[] scores = new ScoreTuple[MaxHighScore];

		#region Constructors
		public Highscore() {
			for (int i = 0; i < MaxHighScore; i++) {
				ScoreTuple st = new ScoreTuple();
				st.Name = "Unknown";
				st.Level = 0;
				Add(st);
			}
		}
		#endregion

		public void Save(StorageDevice device) {
			if (device == null)
				return;
			try {
				using StorageContainer container = device.OpenContainer(ContainerName);
				string path = System.IO.Path.Combine(container.Path, HighScoreFilename);
				Stream stream = System.IO.File.Open(path, FileMode.Create);
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(Highscore));
				try {
					xmlSerializer.Serialize(stream, this);
				}
				catch (Exception) { }
				stream.Close();
			}
			catch (Exception) { }
		}

		public static Highscore Load(StorageDevice device) {
			Highscore retVal = new Highscore();
			if (device == null)
				return retVal;
			try {
				using StorageContainer container = device.OpenContainer(ContainerName);
				string path = System.IO.Path.Combine(container.Path, HighScoreFilename);
				if (File.Exists(path) && !Guide.IsTrialMode) {
					Stream stream = System.IO.File.Open(path, FileMode.OpenOrCreate);
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(Highscore));
					try {
						retVal = (Highscore)xmlSerializer.Deserialize(stream);
					} catch (Exception) {
						stream.Close();
						return retVal;
					}
					stream.Close();
				}
			}
			catch (Exception) { }
			return retVal;
		}

		public void Add(ScoreTuple scoreTuple) {
			for (int i = 0; i < MaxHighScore; i++) {
				if (scores[i] != null) {
					// A tie goes in front of the existing entry, the entries below shift down one
					// place, and the last one is dropped. For example, levels [5,3,0,0,0] plus a
					// new 3 give [5,3(new),3,0,0]. A score lower than every filled slot is
					// discarded.
					if (scoreTuple.Level >= scores[i].Level) {
						for (int j = MaxHighScore-2; j >= i; j--)
							scores[j + 1] = scores[j];
						scores[i] = scoreTuple;
						return;
					}
				}
				else {
					scores[i] = scoreTuple;
					return;
				}
			}
		}
	}
}
