/*
 * A user's display name and profile picture.
 */
using UnityEngine;

namespace Assets.Scripts.UserManagement
{
	public class User
	{
		public string Name;
		public Texture2D ProfilePic;
	}
}
