namespace GameData {
	namespace Damage {
		/// <summary>
		/// What kind of damage an instance is.
		/// </summary>
		[System.Flags]
		public enum DamageTypeFlags {
			GENERIC = 1,
			LASER = 2,
			COLLISION = 4
		}

		/// <summary>
		/// Which pool takes the damage; NORMAL holds neither bit and means shields first, then health.
		/// </summary>
		[System.Flags]
		public enum DamageReceptorFlags {
			NORMAL = 0,
			HEALTH = 1,
			SHIELDS = 2
		}
	}
}
