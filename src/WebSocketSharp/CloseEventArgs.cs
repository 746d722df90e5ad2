using System;
using System.Text;

namespace WebSocketSharp
{
	/// <summary>
	/// Represents the event data for the <see cref="WebSocket.OnClose"/> event.
	/// </summary>
	public class CloseEventArgs : EventArgs
	{
		#region Private Fields

		private bool     _clean;
		private ushort   _code;
		private string   _reason;

		#endregion

		#region Internal Constructors

		/// <summary>
		/// The first two payload bytes are a big-endian status code. With fewer than two bytes the
		/// code is 1005.
		/// </summary>
		internal CloseEventArgs (PayloadData payload)
		{
		  byte[] data = payload.ApplicationData;
		  var len = data.Length;

		  _code = len > 1
				? data.SubArray (0, 2).ToUInt16 (ByteOrder.Big)
				: (ushort) 1005;

		  // The reason is the UTF-8 text after the code. A payload of two bytes or fewer gives an
		  // empty string.
		  _reason = len > 2
				  ? Encoding.UTF8.GetString (data.SubArray (2, len - 2))
				  : String.Empty;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the status code for the close.
		/// </summary>
		/// <value>
		/// A <see cref="ushort"/> that represents the status code for the close.
		/// </value>
		public ushort Code {
		  get {
		 return _code;
		  }
		}

		/// <summary>
		/// Gets the reason for the close.
		/// </summary>
		/// <value>
		///   A <see cref="string"/> that represents the reason for the close, if any.
		///   If the reason is not available, returns an empty string.
		/// </value>
		public string Reason {
		  get {
		 return _reason;
		  }
		}

		/// <summary>
		/// Gets a value indicating whether the close has been clean.
		/// </summary>
		/// <value>
		/// <c>true</c> if the close has been clean; otherwise, <c>false</c>.
		/// </value>
		public bool WasClean {
		  get {
		 return _clean;
		  }

		  // Only the library sets this, after construction, so it stays false until that happens.
		  internal set {
		 _clean = value;
		  }
		}

		#endregion
	}
}
