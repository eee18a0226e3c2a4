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
			string[] array = TemporaryFileHelper.ListAllTemporaryFiles ();
			DateTime now = DateTime.Now;
			// The date fields have no zero padding, so the base name can be ambiguous, for example
			// 1/11 against 11/1. The _n suffix below only avoids files already listed.
			string text = BasicSettings.getInstance ().measureDefaultDir + "\\temp_" + now.Day.ToString () + now.Month.ToString () + now.Year.ToString () + now.Hour.ToString () + now.Minute.ToString () + now.Second.ToString ();
			bool flag;
			int num = 0;
			string result;
			do {
				num++;
				// The counter starts at 1 and goes up until the name is not among the listed
				// files. The match is exact and case-sensitive against full paths.
				result = text + "_" + num.ToString () + ext;
				flag = true;
				string[] array2 = array;
				for (int i = 0; i < array2.Length; i++) {
					string text2 = array2 [i];
					if (result == text2) {
						flag = false;
						break;
					}
				}
			} while (!flag);
			return result;
		}
		public static string[] ListAllTemporaryFiles ()
		{
			List<string> list = new List<string> ();
			try {
				// A missing or unreadable directory yields an empty list instead of an exception.
				// The pattern matches any extension starting with .sc and ending in o.
				list.AddRange (Directory.GetFiles (BasicSettings.getInstance ().measureDefaultDir, "temp_*.sc*o"));
			} catch (Exception) {
			}
			return list.ToArray ();
		}
		public static void SaveTemporaryFile (string path, MeasurementList measurementList)
		{
			// The cs field is reset before saving, while the lock is not yet held.
			measurementList.cs = 0uL;
			object obj = measurementList;
			// The lock is held on the list while it is written, so the write does not run at the
			// same moment as other code that locks on the same instance.
			lock (obj) {
				SerializationHelper.SerializeObject (measurementList, path, true, true);
			}
		}
		public static void DeleteAllTemporaryFiles ()
		{
			string[] array = TemporaryFileHelper.ListAllTemporaryFiles ();
			string[] array2 = array;
			for (int i = 0; i < array2.Length; i++) {
				string path = array2 [i];
				TemporaryFileHelper.DeleteTemporaryFile (path);
			}
		}
		public static void DeleteTemporaryFile (string path)
		{
			try {
				FileInfo fileInfo = new FileInfo (path);
				// Clearing read-only and other attributes first lets File.Delete remove read-only
				// files. Failures are ignored, so a locked file is simply left in place.
				fileInfo.Attributes = FileAttributes.Normal;
				File.Delete (path);
			} catch (Exception) {
			}
		}
	}
}
