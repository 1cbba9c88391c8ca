using System;
using System.IO;
using UnityEngine;

namespace AlriLin.Semantic
{
    /// <summary>
    /// Interface that can be serialized
    /// </summary>
    public interface ISerializer
    {
        string SerializeKey { get; }
        void OnSaveSerialize(BinaryWriter binaryWriter);
        void OnLoadSerialize(BinaryReader binaryReader, byte[] byteLength);
    }

    /// <summary>
    /// Specialized handler for serializer.
    /// </summary>
    public interface IHandler
    {
        /// <summary>
        /// Adds the serializable as obsavable.
        /// </summary>
        IObservable<Action<ISerializer>> AddSerializableAsObsavable();
    }
}
