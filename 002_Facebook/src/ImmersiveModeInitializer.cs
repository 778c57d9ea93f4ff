/*
 * Registers the current activity with ImmersiveMode as soon as this object wakes.
 */
using UnityEngine;
 
public class ImmersiveModeInitializer : MonoBehaviour
{
		void Awake()
		{
			ImmersiveMode.AddCurrentActivity();
		}
}
