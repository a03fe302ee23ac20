/*
 * Static GameObject and Transform helpers. They cover path lookup of descendants and components,
 * creating or instantiating children reset to the parent's origin, reparenting, conversion between
 * the 2D ground plane and 3D, listing Animation states, and destroying children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.engine
{
	public static class Tools
	{
		// ------------挂点类 GameObject.transform.Find 扩展------------    
		/// <summary>  
		/// 从的parent的第一个子元素中得到path  
		/// </summary>  
		/// <param name="parent"></param>  
		/// <param name="path">"a/b/c" find in parent  </param>  
		/// <returns></returns>  
		public static GameObject FindChild(GameObject parent, string path)
		{
			if(parent == null || parent.transform == null)
			{
				return null;
			}
			// Transform.Find takes a slash path relative to parent, such as "a/b/c", and returns
			// null when any step is missing.
			Transform t = parent.transform.Find(path);
			return t == null ? null : t.gameObject;
		}
		/// <summary>  
		/// 从第的parent的的第一个子元素中得到path,并返回组件 T     
		/// </summary>  
		/// <typeparam name="T"></typeparam>  
		/// <param name="parent"></param>  
		/// <param name="path">"a/b/c" find in parent</param>  
		/// <returns></returns>  
		public static T FindInChild<T>(this GameObject parent, string path = null) where T : Component
		{
			if(parent == null || parent.transform == null)
			{
				return null;
			}
			if(string.IsNullOrEmpty(path))
			{
				// With no path, the component is taken from parent itself.
				return parent.GetComponent<T>();
			}
			Transform i_transform = parent.transform.Find(path);
			return i_transform == null ? null : i_transform.gameObject.GetComponent<T>();
		}
		
		/// <summary>
		/// 添加一个空的游戏物体
		/// </summary>
		/// <param name="parent"></param>
		/// <returns></returns>
		public static GameObject addChild(GameObject parent)
		{
			GameObject go = new GameObject();
			if(parent != null)
			{
				Transform t = go.transform;
				// Resets the local transform after parenting so the new object sits exactly at the
				// parent's origin, and it takes the parent's layer.
				t.parent = parent.transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
				go.layer = parent.layer;
			}
			return go;
		}
		public static GameObject addChild(GameObject parent, GameObject prefab)
		{
			GameObject go = GameObject.Instantiate(prefab);
			if(go != null)
			{
				Transform t = go.transform;
				// With a null parent the local values are world values, so the instance lands at
				// the world origin with identity rotation.
				if(parent != null)
				{
					t.parent = parent.transform;
					go.layer = parent.layer;
				}
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
			return go;
		}

		public static void Relation(GameObject child, Transform parent)
		{
			if(parent == null)
			{
				return;
			}

			// Reads world position, rotation and lossy scale before reparenting, then writes them
			// as local values. For example, a child at world (1,2,3) under an unrotated, unscaled
			// parent at (10,0,0) ends at world (11,2,3).
			var pos = Clone(child.transform.position);
			var euler = Clone(child.transform.eulerAngles);
			var scale = Clone(child.transform.lossyScale);
			
			child.transform.parent = parent;
			child.transform.localPosition = pos;
			child.transform.localEulerAngles = euler;
			child.transform.localScale = scale;
		}

		private static Vector3 Clone(Vector3 v3)
		{
			var value = new Vector3();
			value.x = v3.x;
			value.y = v3.y;
			value.z = v3.z;
			return value;
		}


		public static Vector3 To3D(this Vector2 pos2D)
		{
			// Maps a 2D point onto the XZ ground plane, so (x, y) becomes (x, 0, y). To2D drops Y
			// the other way.
			return new Vector3(pos2D.x, 0, pos2D.y);
		}

		public static Vector2 To2D(this Vector3 pos3D)
		{
			return new Vector2(pos3D.x, pos3D.z);
		}

		public static AnimationClip[] GetAnimationClips(Animation ani)
		{
			List<AnimationClip> clips = new List<AnimationClip>();
			if(ani != null)
			{
				// Iterating an Animation yields its AnimationState entries, one per clip.
				foreach(AnimationState state in ani)
				{
					clips.Add(state.clip);
				}
			}
			return clips.ToArray();
		}
		public static AnimationState[] GetAnimationStates(Animation ani)
		{
			List<AnimationState> states = new List<AnimationState>();
			if(ani != null)
			{
				foreach(AnimationState state in ani)
				{
					states.Add(state);
				}
			}
			return states.ToArray();

		}

		public static void DestroyAllChilds(Transform tr)
		{
			if(tr == null)
			{
				return;
			}
			// Object.Destroy is deferred until after the current update loop, so childCount and
			// GetChild(i) stay stable during this loop.
			for(int i = 0; i < tr.childCount; i++)
			{
				GameObject.Destroy(tr.GetChild(i).gameObject);
			}
		}
	}
}
