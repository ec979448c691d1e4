/*
 * Finds the first object with TargetTag once at Start and copies its position onto this object
 * every frame; if none is found then, nothing is followed, and an object tagged later is never
 * picked up.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.Common
{
    public class ObjectFollowerWithTag : MonoBehaviour
    {
        public string TargetTag;
        
        private Transform _targetTransform;
        
        void Start()
        {
			if(GameObject.FindGameObjectWithTag(TargetTag) != null)
            	_targetTransform = GameObject.FindGameObjectWithTag(TargetTag).transform;
        }
        
        // Update is called once per frame
        void Update()
        {
            // Local positions are copied, so the two match in world space only when both parents
            // have the same transform.
            if(_targetTransform != null)
                transform.localPosition = _targetTransform.localPosition;
        }
    }
}
