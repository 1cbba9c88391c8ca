using System.Collections.Generic;
using System.IO;

namespace AlriLin.Semantic
{
    /// <summary>
    /// Binary container that keeps each serializer's block under its SerializeKey.
    /// Layout: container key, block count, then key, length and bytes of each block.
    /// </summary>
    public class Serializer
    {
        private readonly string _key;
        private readonly BinaryReader _binaryReader;
        private readonly List<KeyValuePair<string, byte[]>> _blocks = new List<KeyValuePair<string, byte[]>>();

        public Serializer(string key)
        {
            _key = key;
        }

        public Serializer(string key, BinaryReader binaryReader, List<ISerializer> serializers)
        {
            _key = key;
            _binaryReader = binaryReader;
            Serializers = serializers;
        }

        public List<ISerializer> Serializers { get; set; } = new List<ISerializer>();

        /// <summary>
        /// Each serializer writes its block into its own stream.
        /// </summary>
        public void Write()
        {
            _blocks.Clear();
            foreach (var serializer in Serializers)
            {
                using (var stream = new MemoryStream())
                using (var writer = new BinaryWriter(stream))
                {
                    serializer.OnSaveSerialize(writer);
                    writer.Flush();
                    _blocks.Add(new KeyValuePair<string, byte[]>(serializer.SerializeKey, stream.ToArray()));
                }
            }
        }

        public void Export(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(_key);
            binaryWriter.Write(_blocks.Count);
            foreach (var block in _blocks)
            {
                binaryWriter.Write(block.Key);
                binaryWriter.Write(block.Value.Length);
                binaryWriter.Write(block.Value);
            }
        }

        /// <summary>
        /// Hands each block to the serializer of the same key; a block with no serializer is skipped.
        /// </summary>
        public void Read()
        {
            var key = _binaryReader.ReadString();
            if (key != _key)
            {
                throw new InvalidDataException("Serializer key mismatch: " + key);
            }

            var count = _binaryReader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var blockKey = _binaryReader.ReadString();
                var bytes = _binaryReader.ReadBytes(_binaryReader.ReadInt32());
                var serializer = Serializers.Find(item => item.SerializeKey == blockKey);
                if (serializer == null)
                {
                    continue;
                }

                using (var reader = new BinaryReader(new MemoryStream(bytes)))
                {
                    serializer.OnLoadSerialize(reader, bytes);
                }
            }
        }
    }
}
