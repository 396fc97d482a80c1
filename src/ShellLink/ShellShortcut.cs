using System.IO;
using System.Text;

namespace WinPridaraDock.ShellLink
{
	/// <summary>
	/// Reads the target of a shell link (.lnk) file from the file itself, per the Shell Link
	/// binary format: the header and its flags, the optional target ID list, then the local base
	/// path and common path suffix in LinkInfo. Path is null when the link holds no local path.
	/// </summary>
	public class ShellShortcut
	{
		#region Constants
		private const int HeaderSize = 0x4C;
		private const uint HasLinkTargetIDList = 0x1;
		private const uint HasLinkInfo = 0x2;
		private const uint VolumeIDAndLocalBasePath = 0x1;
		#endregion

		private string path;

		public ShellShortcut(string linkPath)
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(linkPath)))
			{
				reader.BaseStream.Seek(20, SeekOrigin.Begin);
				uint linkFlags = reader.ReadUInt32();
				reader.BaseStream.Seek(HeaderSize, SeekOrigin.Begin);
				if ((linkFlags & HasLinkTargetIDList) != 0)
				{
					ushort idListSize = reader.ReadUInt16();
					reader.BaseStream.Seek(idListSize, SeekOrigin.Current);
				}
				if ((linkFlags & HasLinkInfo) == 0)
				{
					return;
				}

				long linkInfoStart = reader.BaseStream.Position;
				reader.ReadUInt32();	// LinkInfoSize
				reader.ReadUInt32();	// LinkInfoHeaderSize
				uint linkInfoFlags = reader.ReadUInt32();
				reader.ReadUInt32();	// VolumeIDOffset
				uint localBasePathOffset = reader.ReadUInt32();
				reader.ReadUInt32();	// CommonNetworkRelativeLinkOffset
				uint commonPathSuffixOffset = reader.ReadUInt32();
				if ((linkInfoFlags & VolumeIDAndLocalBasePath) != 0)
				{
					path = ReadString(reader, linkInfoStart + localBasePathOffset)
						+ ReadString(reader, linkInfoStart + commonPathSuffixOffset);
				}
			}
		}

		/// <summary>
		/// Reads a NUL-terminated string of the system code page at the given offset.
		/// </summary>
		private static string ReadString(BinaryReader reader, long offset)
		{
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			MemoryStream bytes = new MemoryStream();
			int b;
			while ((b = reader.ReadByte()) != 0)
			{
				bytes.WriteByte((byte)b);
			}
			return Encoding.Default.GetString(bytes.ToArray());
		}

		/// <summary>
		/// The file the link points to.
		/// </summary>
		public string Path
		{
			get { return path; }
		}
	}
}
