// Stand-in for what Unity draws and plays (Camera, Sprite, SpriteRenderer, Texture2D, AudioSource,
// AudioClip, Animator, ParticleSystem, TextAsset): nothing is drawn or heard; each keeps what it is
// asked and what the game reads back.
using System;
using System.IO;
using System.IO.Compression;
using UnityHost;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // The first enabled camera, on an active object, tagged MainCamera.
        public static Camera main
        {
            get { return Engine.MainCamera(); }
        }
    }

    public sealed class Sprite : Object
    {
        // Size in world units.
        public readonly Vector2 size;

        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            this.size = size;
        }
    }

    public sealed class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = sprite == null ? new Vector2(0f, 0f) : sprite.size;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public enum TextureFormat { RGB24 = 3 }

    public enum TextureWrapMode { Repeat, Clamp }

    public sealed class Texture2D : Object
    {
        byte[] image;
        public TextureWrapMode wrapMode;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipmap flag are ignored here, whereas Unity creates the texture in the
        /// given format and builds mipmaps when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        /// <summary>
        /// Unity decodes PNG or JPG data into pixels and returns false when it cannot; this stub
        /// only keeps the bytes, takes the size from a PNG header (big-endian width and height at
        /// offsets 16 and 20) and returns true for any data.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            image = data;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return true;
        }

        // The screen is not drawn here: what is read stays blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>
        /// Unity encodes the texture's current pixels; here any loaded bytes come back unchanged,
        /// or, with none loaded, an all-black 8-bit grayscale PNG of the texture's size.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return image ?? BlankPng(width, height);
        }

        static byte[] BlankPng(int w, int h)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, w);
            WriteInt(ihdr, 4, h);
            ihdr[8] = 8;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xffffffff;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] c = new byte[4];
            WriteInt(c, 0, (int)~crc);
            s.Write(c, 0, 4);
        }
    }

    public sealed class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1f;
        public float volume = 1f;
        float endsAt = -1f;

        // A source plays for its clip's length, or until Stop when it loops.
        public bool isPlaying
        {
            get { return endsAt >= 0f && (loop || Engine.RealTime < endsAt); }
        }

        public void Play()
        {
            if (clip == null) return;
            endsAt = Engine.RealTime + clip.length;
        }

        public void Stop()
        {
            endsAt = -1f;
        }
    }

    public sealed class Animator : Behaviour
    {
        internal int state;
        internal int trigger;

        public static int StringToHash(string name)
        {
            int h = 0;
            foreach (char c in name) h = h * 31 + c;
            return h;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            state = stateNameHash;
        }

        public void SetTrigger(int id)
        {
            trigger = id;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public sealed class TextAsset : Object
    {
        public readonly string text;

        public TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }
    }
}
