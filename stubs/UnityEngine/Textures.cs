// Stand-in for the Unity engine (plain, no renderer): textures and sprites with blank pixels; EncodeToPNG writes a real blank PNG.

using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        BGRA32 = 14
    }

    /// <summary>
    /// Base of textures: a size and no pixels.
    /// </summary>
    public class Texture : Object
    {
        private int m_width;
        private int m_height;

        public virtual int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public virtual int height
        {
            get { return m_height; }
            set { m_height = value; }
        }
    }

    /// <summary>
    /// A texture whose pixels are all opaque black.
    /// </summary>
    public class Texture2D : Texture
    {
        public Texture2D(int _width, int _height) : this(_width, _height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int _width, int _height, TextureFormat _textureFormat, bool _mipChain)
        {
            width = _width;
            height = _height;
        }

        /// <summary>
        /// Does nothing: there is no screen to read.
        /// </summary>
        public void ReadPixels(Rect _source, int _destX, int _destY, bool _recalculateMipMaps = true)
        {
        }

        /// <summary>
        /// A valid PNG of width x height opaque black pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return PngWriter.Blank(width, height);
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int _width, int _height, int _depth)
        {
            width = _width;
            height = _height;
            depth = _depth;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public int anisoLevel { get; set; }

        public int antiAliasing { get; set; } = 1;

        public void Release()
        {
        }
    }

    /// <summary>
    /// A sprite. Art is not shipped, so sprites are blank placeholders that only have a name.
    /// </summary>
    public class Sprite : Object
    {
        private Texture2D m_texture;

        public Sprite()
        {
        }

        /// <summary>
        /// A blank 1 x 1 texture, made on first use.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (m_texture == null)
                {
                    m_texture = new Texture2D(1, 1);
                    m_texture.name = name;
                }
                return m_texture;
            }
        }
    }

    /// <summary>
    /// Writes PNG files of blank (opaque black) RGB pixels.
    /// </summary>
    internal static class PngWriter
    {
        private static readonly byte[] s_signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        private static uint[] s_crcTable;

        internal static byte[] Blank(int _width, int _height)
        {
            if (_width < 1)
            {
                _width = 1;
            }
            if (_height < 1)
            {
                _height = 1;
            }
            MemoryStream png = new MemoryStream();
            png.Write(s_signature, 0, s_signature.Length);

            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)_width);
            WriteBigEndian(header, 4, (uint)_height);
            header[8] = 8;   // bit depth
            header[9] = 2;   // colour type: RGB
            header[10] = 0;  // compression: deflate
            header[11] = 0;  // filter method
            header[12] = 0;  // no interlace
            WriteChunk(png, "IHDR", header);

            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + _width * 3];   // filter byte 0, then black pixels
                for (int y = 0; y < _height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream _stream, string _type, byte[] _data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)_data.Length);
            _stream.Write(length, 0, 4);
            byte[] type = Encoding.ASCII.GetBytes(_type);
            _stream.Write(type, 0, 4);
            _stream.Write(_data, 0, _data.Length);
            uint crc = UpdateCrc(0xFFFFFFFFu, type);
            crc = UpdateCrc(crc, _data) ^ 0xFFFFFFFFu;
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc);
            _stream.Write(crcBytes, 0, 4);
        }

        private static uint UpdateCrc(uint _crc, byte[] _bytes)
        {
            if (s_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                s_crcTable = table;
            }
            uint crc = _crc;
            for (int i = 0; i < _bytes.Length; i++)
            {
                crc = s_crcTable[(crc ^ _bytes[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        private static void WriteBigEndian(byte[] _buffer, int _offset, uint _value)
        {
            _buffer[_offset] = (byte)(_value >> 24);
            _buffer[_offset + 1] = (byte)(_value >> 16);
            _buffer[_offset + 2] = (byte)(_value >> 8);
            _buffer[_offset + 3] = (byte)_value;
        }
    }
}
