// Stand-in for the Google Play Games plugin for Unity: the saved-game API (GooglePlayGames.BasicApi.SavedGame), keeping each saved game's bytes in a folder under Application.persistentDataPath.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork = 1, ReadNetworkOnly = 2 }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged, UseManual, UseLastKnownGood, UseMostRecentlySaved }

	public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		string Description { get; }
	}

	/// <summary>
	/// Only the description can change in this stub; the plugin's update can also carry a cover
	/// image and played time.
	/// </summary>
	public struct SavedGameMetadataUpdate
	{
		string description;

		public bool IsDescriptionUpdated { get { return description != null; } }
		public string UpdatedDescription { get { return description; } }

		public struct Builder
		{
			string description;

			public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
			public SavedGameMetadataUpdate Build()
			{
				SavedGameMetadataUpdate u = new SavedGameMetadataUpdate();
				u.description = description;
				return u;
			}
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	class StoredMetadata : ISavedGameMetadata
	{
		public bool IsOpen { get; set; }
		public string Filename { get; set; }
		public string Description { get; set; }
	}

	/// <summary>Saved games as files: &lt;persistentDataPath&gt;/SavedGames/&lt;filename&gt;.bin (the bytes) and .meta (the description).</summary>
	class FolderSavedGameClient : ISavedGameClient
	{
		static readonly Regex ValidFilename = new Regex(@"\A[a-zA-Z0-9\-._~]{1,100}\Z");

		internal static string Folder { get { return Path.Combine(Application.persistentDataPath, "SavedGames"); } }

		static string DataPath(string filename) { return Path.Combine(Folder, filename + ".bin"); }
		static string MetaPath(string filename) { return Path.Combine(Folder, filename + ".meta"); }

		/// <summary>
		/// source and resolutionStrategy are ignored here, and the callback runs before the method
		/// returns; the plugin uses both to choose cache or network and to settle conflicts, and
		/// answers asynchronously.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (filename == null || !ValidFilename.IsMatch(filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
			if (!PlayGamesPlatform.Instance.IsAuthenticated()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			StoredMetadata m = new StoredMetadata() { IsOpen = true, Filename = filename, Description = string.Empty };
			if (File.Exists(MetaPath(filename))) {
				string[] lines = File.ReadAllLines(MetaPath(filename));
				m.Description = lines.Length > 0 ? lines[0] : string.Empty;
			}
			callback(SavedGameRequestStatus.Success, m);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (metadata == null || !metadata.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
			string path = DataPath(metadata.Filename);
			completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			StoredMetadata m = metadata as StoredMetadata;
			if (m == null || !m.IsOpen || updatedBinaryData == null) { callback(SavedGameRequestStatus.BadInputError, null); return; }
			if (updateForMetadata.IsDescriptionUpdated) m.Description = updateForMetadata.UpdatedDescription;
			Directory.CreateDirectory(Folder);
			File.WriteAllBytes(DataPath(m.Filename), updatedBinaryData);
			File.WriteAllLines(MetaPath(m.Filename), new string[] { m.Description });
			m.IsOpen = false;
			Debug.Log("PlayGamesPlatform: saved game " + m.Filename + " committed, " + updatedBinaryData.Length + " bytes");
			callback(SavedGameRequestStatus.Success, new StoredMetadata() { Filename = m.Filename, Description = m.Description });
		}
	}
}
