/*
 * Collects objects under one serialized container by reparenting them, then destroys every child
 * of that container at once, each after a 0.01 second delay.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    public class AutomaticDeleteManager : MonoBehaviour
    {
        [SerializeField] private GameObject _automaticDelectionGameObject;

        private void Awake()
        {
        }

        public void DoDeleteAutomaticObjects()
        {
            foreach (Transform child in _automaticDelectionGameObject.transform)
            {
                Destroy(child.gameObject, 0.01f);
            }
        }

        public void RegisterToAutomaticDeletion(GameObject targetGameObject)
        {
            targetGameObject.transform.SetParent(_automaticDelectionGameObject.transform);
        }
    }
}
