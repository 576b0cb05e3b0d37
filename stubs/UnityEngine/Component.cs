// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: parts attached to a GameObject;
// Behaviour.enabled drives OnEnable/OnDisable.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject ownerObject;

		public GameObject gameObject { get { return ownerObject; } }
		public Transform transform { get { return ownerObject?.transform; } }
		public override string name
		{
			get { return ownerObject != null ? ownerObject.name : base.name; }
			set { if (ownerObject != null) ownerObject.name = value; else base.name = value; }
		}
		public T GetComponent<T>() { return ownerObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return ownerObject.GetComponent(type); }
		public T[] GetComponents<T>() { return ownerObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return ownerObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return ownerObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return ownerObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return ownerObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return ownerObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (this is MonoBehaviour mb && !destroyed && ownerObject != null && ownerObject.activeInHierarchy)
					EngineLoop.EnabledChanged(mb, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && !destroyed && ownerObject != null && ownerObject.activeInHierarchy; } }
		/// <summary>
		/// Flips the flag without OnEnable or OnDisable; Instantiate uses it for copied components
		/// before the copy is activated.
		/// </summary>
		internal void SetEnabledSilently(bool value) { enabledFlag = value; }
	}
}
