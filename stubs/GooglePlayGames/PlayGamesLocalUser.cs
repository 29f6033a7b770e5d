// Stand-in for the Google Play Games sign-in plug-in: the local player, who signs in at once.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		private bool signedIn;

		internal PlayGamesLocalUser()
		{
		}

		public bool authenticated
		{
			get { return signedIn; }
		}

		public string userName
		{
			get { return "Local Player"; }
		}

		public string id
		{
			get { return "local"; }
		}

		public bool underage
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			callback?.Invoke(true);
		}

		internal void SignOut()
		{
			signedIn = false;
		}
	}
}
