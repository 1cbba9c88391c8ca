/*
 * Adapts a pair of delegates to ISerializer: saving and loading pass their arguments unchanged to
 * the delegates given at construction, under a key that can be reassigned later.
 */
using System.IO;

namespace AlriLin.Semantic
{
    public class LambdaSerializer : ISerializer
    {

        public delegate void Save(BinaryWriter binaryWriter);
        public delegate void Read(BinaryReader binaryReader, byte[] length);

        private readonly Save _save;
        private readonly Read _read;

        public LambdaSerializer(string key, Save save, Read read)
        {
            SerializeKey = key;

            _save = save;
            _read = read;
        }

        public string SerializeKey { get; set; }

        public void OnSaveSerialize(BinaryWriter binaryWriter)
        {
            _save(binaryWriter);
        }

        public void OnLoadSerialize(BinaryReader binaryReader, byte[] byteLength)
        {
            // byteLength is passed through untouched; this class neither reads nor checks it.
            _read(binaryReader, byteLength);
        }
    }

}
