// Stand-in for Voxel Busters' Sharing (the OS share sheet and the Twitter composer): records what
// was shared and completes, on the main thread, as closed (no sheet is shown).
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public delegate void SharingCompletion(eShareResult _result);

	public enum eShareResult
	{
		CLOSED
	}

	public interface IShareView
	{
		string Text { get; }
		byte[] ImageData { get; }
	}

	public abstract class ShareComposer : IShareView
	{
		public string Text { get; set; }
		public byte[] ImageData { get; private set; }

		// The image is encoded at once, so the caller may destroy the texture afterwards.
		public void AttachImage(Texture2D _texture)
		{
			ImageData = _texture == null ? null : _texture.EncodeToPNG();
		}
	}

	public class ShareSheet : ShareComposer
	{
	}

	public class TwitterShareComposer : ShareComposer
	{
	}

	public class Sharing
	{
		// Host: every view shown, in order.
		public static List<IShareView> SharedViews { get; } = new List<IShareView>();

		public void ShowView(IShareView _view, SharingCompletion _onCompletion)
		{
			SharedViews.Add(_view);
			EngineHost.Post(() =>
			{
				if (_onCompletion != null)
					_onCompletion(eShareResult.CLOSED);
			});
		}
	}
}
