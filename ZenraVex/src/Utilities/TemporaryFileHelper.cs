/*
 * Manages scratch files in the configured default measurement directory. It lists files matching
 * temp_*.sc*o, builds a new timestamped name that avoids them, saves a measurement list to a given
 * path, and deletes the files one at a time or all together, ignoring file-system errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenraVex.DataClasses;

namespace ZenraVex.Utilities
{
	public static class TemporaryFileHelper
	{
		public static string CreateTemporaryFileName (string ext)
		{
			string[] existingFiles = TemporaryFileHelper.ListAllTemporaryFiles ();
			DateTime now = DateTime.Now;
			// The date and time parts are not zero-padded, so day 1 of month 11 and day 11 of
			// month 1 both give 111; the counter loop below only avoids names already on disk.
			string baseName = BasicSettings.getInstance ().measureDefaultDir + "\\temp_" + now.Day.ToString () + now.Month.ToString () + now.Year.ToString () + now.Hour.ToString () + now.Minute.ToString () + now.Second.ToString ();
			bool unique;
			int counter = 0;
			string result;
			do {
				counter++;
				result = baseName + "_" + counter.ToString () + ext;
				unique = true;
				for (int i = 0; i < existingFiles.Length; i++) {
					if (result == existingFiles [i]) {
						unique = false;
						break;
					}
				}
			} while (!unique);
			return result;
		}
		public static string[] ListAllTemporaryFiles ()
		{
			List<string> list = new List<string> ();
			try {
				// A missing or unreadable directory leaves the list empty instead of throwing.
				list.AddRange (Directory.GetFiles (BasicSettings.getInstance ().measureDefaultDir, "temp_*.sc*o"));
			} catch (Exception) {
			}
			return list.ToArray ();
		}
		public static void SaveTemporaryFile (string path, MeasurementList measurementList)
		{
			measurementList.cs = 0uL;
			lock (measurementList) {
				SerializationHelper.SerializeObject (measurementList, path, true, true);
			}
		}
		public static void DeleteAllTemporaryFiles ()
		{
			string[] files = TemporaryFileHelper.ListAllTemporaryFiles ();
			for (int i = 0; i < files.Length; i++) {
				TemporaryFileHelper.DeleteTemporaryFile (files [i]);
			}
		}
		public static void DeleteTemporaryFile (string path)
		{
			try {
				FileInfo fileInfo = new FileInfo (path);
				// Attributes are reset first so that a read-only file can be deleted; any failure
				// is swallowed.
				fileInfo.Attributes = FileAttributes.Normal;
				File.Delete (path);
			} catch (Exception) {
			}
		}
	}
}
