// Stand-in for Standard Assets' FirstPersonController, not its code: src/ only turns it on and off.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	public class FirstPersonController : MonoBehaviour { }
}
