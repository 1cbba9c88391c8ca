/*
 * Serializable holder of one MultiDictionary from CommonInformation to string; the field is
 * readonly, but its contents can change.
 */
using AlriLin.Actor.Operator;
using AlriLin.Utilities;
using System;
using UnityEngine;

namespace AlriLin.Semantic
{

    [Serializable]
    public sealed class BinaryActorList
    {

        public readonly MultiDictionary<CommonInformation, string> MultiDictionary =
            new MultiDictionary<CommonInformation, string>();

    }

}
