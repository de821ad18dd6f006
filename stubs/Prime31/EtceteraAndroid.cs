// Stand-in for the Prime31 Android plugin (dialogs, web view, e-mail composer, photo gallery). Each
// dialog is written down in `shown` and printed as "phone: ..." instead of appearing on a phone;
// saving to the gallery copies the file into a folder on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		/// <summary>What the phone would have shown, in order.</summary>
		public static readonly List<string> shown = new List<string>();
		/// <summary>Whether the progress dialog is up.</summary>
		public static bool progressShown;
		/// <summary>The gallery on this machine; null means persistentDataPath/../gallery.</summary>
		public static string galleryFolder;

		static void Show(string line) {
			shown.Add(line);
			Console.WriteLine("phone: " + line);
		}

		public static void showProgressDialog(string title, string message) {
			progressShown = true;
			Show("progress shown");
		}

		public static void hideProgressDialog() {
			progressShown = false;
			Show("progress hidden");
		}

		public static void showAlert(string title, string message, string positiveButton) {
			Show("alert: " + title + " | " + message + " | " + positiveButton);
		}

		public static void showWebView(string url) {
			Show("webview: " + url);
		}

		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath) {
			Show("email: " + toAddress + " | " + subject + " | " + text + " | " + attachmentFilePath);
		}

		/// <summary>Copies the photo into the gallery folder as title; true if it is there, false if the folder can't be written.</summary>
		public static bool saveImageToGallery(string pathToPhoto, string title) {
			if (!File.Exists(pathToPhoto)) return false;
			string folder = galleryFolder ?? Path.GetFullPath(Path.Combine(Application.persistentDataPath, "..", "gallery"));
			string target = Path.Combine(folder, title);
			try {
				Directory.CreateDirectory(folder);
				File.Copy(pathToPhoto, target, true);
			}
			catch (IOException) { return false; }
			return File.Exists(target);
		}
	}
}
