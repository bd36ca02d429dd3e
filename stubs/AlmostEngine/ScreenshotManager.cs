// Stand-in for AlmostEngine's screenshot asset (ScreenshotManager and its config enums).
// The renderer is not rebuilt: Capture waits for the end of the frame, writes a PNG of a blank
// screen into Application.persistentDataPath and then calls onCaptureEndDelegate.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace AlmostEngine.Screenshot
{
	public class ScreenshotManager : MonoBehaviour
	{
		public static UnityAction onCaptureEndDelegate;

		public ScreenshotConfig m_Config = new ScreenshotConfig();

		public void Capture()
		{
			StartCoroutine(CaptureAtEndOfFrame());
		}

		IEnumerator CaptureAtEndOfFrame()
		{
			yield return new WaitForEndOfFrame();

			TextureFormat format = m_Config.m_ColorFormat == ScreenshotTaker.ColorFormat.RGBA ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			Texture2D blank = new Texture2D(Screen.width, Screen.height, format, false);
			string path = Path.Combine(Application.persistentDataPath, string.Format("Screenshot_{0:yyyyMMdd_HHmmss_fff}.png", DateTime.Now));
			File.WriteAllBytes(path, blank.EncodeToPNG());

			if (onCaptureEndDelegate != null)
				onCaptureEndDelegate();
		}
	}

	public class ScreenshotConfig
	{
		public ScreenshotTaker.ColorFormat m_ColorFormat = ScreenshotTaker.ColorFormat.RGB;
		public TextureExporter.ImageFormat m_Format = TextureExporter.ImageFormat.PNG;
	}

	public class ScreenshotTaker
	{
		public enum ColorFormat
		{
			RGB,
			RGBA
		}
	}

	public class TextureExporter
	{
		public enum ImageFormat
		{
			PNG
		}
	}
}

// src imports the asset's demo namespace without using it.
namespace AlmostEngine.Screenshot.Demo
{
	internal static class NamespaceMarker { }
}
