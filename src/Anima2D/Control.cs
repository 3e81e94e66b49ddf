/*
 * Keeps this object on a Bone2D by copying the bone's world position and rotation every
 * LateUpdate.
 */
using UnityEngine;

namespace Anima2D
{
	public class Control : MonoBehaviour
	{
		[SerializeField]
		Transform m_BoneTransform;

		Bone2D m_CachedBone;

		public Color color
		{
			get
			{
				if(m_CachedBone)
				{
					Color c = m_CachedBone.color;
					// Alpha is forced to 1, so the control stays opaque even if the bone color is
					// transparent.
					c.a = 1;
					return c;
				}

				return Color.white;
			}
		}

		public Bone2D bone
		{
			get
			{
				// Drops the cached bone when the serialized transform was changed, then fetches
				// Bone2D again, so GetComponent runs only after a change.
				if(m_CachedBone && m_BoneTransform != m_CachedBone.transform)
				{
					m_CachedBone = null;
				}

				if(!m_CachedBone && m_BoneTransform)
				{
					m_CachedBone = m_BoneTransform.GetComponent<Bone2D>();
				}
				return m_CachedBone;
			}
			set
			{
				m_BoneTransform = value.transform;
			}
		}
		
		// Use this for initialization
		void Start ()
		{
		
		}
		
		// Update is called once per frame
		void LateUpdate ()
		{
			if(bone)
			{
				transform.position = bone.transform.position;
				transform.rotation = bone.transform.rotation;
			}
		}
	}
}
