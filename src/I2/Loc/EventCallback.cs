/*
 * A serializable callback made of a target and a method name; Execute sends that message, with the
 * sender, to the target's game object, only when both are set and localization is playing.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	[Serializable]
	public class EventCallback
	{
		public MonoBehaviour Target;
		public string MethodName = string.Empty;

		public void Execute( UnityEngine.Object Sender=null )
		{
			if (HasCallback() && LocalizationManager.IsPlaying())
				Target.gameObject.SendMessage( MethodName, Sender, SendMessageOptions.DontRequireReceiver);
		}

		public bool HasCallback()
		{
			return Target!=null && !string.IsNullOrEmpty(MethodName);
		}
	}
}
