// Stand-in for UnityEngine.Social (Game Center, Unity 3.x): the local user signs in at once; achievements reported complete are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement {
		string id { get; }
		bool completed { get; }
	}
}

namespace UnityEngine {
	public static class Social {
		class LocalUser : ILocalUser {
			/// <summary>
			/// Authentication reports success at once without contacting any platform, unlike
			/// Unity, where the result comes from the platform sign-in.
			/// </summary>
			public void Authenticate(Action<bool> callback) { callback(true); }
		}

		class Achievement : IAchievement {
			public string id { get; set; }
			public bool completed { get { return true; } }
		}

		static readonly HashSet<string> reported = new HashSet<string>();

		public static readonly ILocalUser localUser = new LocalUser();

		public static void ReportProgress(string id, double progress, Action<bool> callback) {
			if (progress >= 100) reported.Add(id);
			callback(true);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback) {
			callback(reported.Select(id => new Achievement { id = id }).ToArray());
		}

		internal static void Reset() { reported.Clear(); }
	}
}
