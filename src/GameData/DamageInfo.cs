using UnityEngine;

namespace GameData {
	namespace Damage {
		/**
		 * Defines information for a given damage instance.
		 * 
		 * We make this a struct (so it's a value type) to prevent
		 * potential null issues when it's used.
		 */
		public struct DamageInfo {
			/// Amount of damage in the instance
			public float Damage;

			/// GameObject with damage component that generates this instance of damage
			public GameObject Attacker;

			/// GameObject that is being damaged
			public GameObject Victim;

			/// Reception flags for this damage
			public DamageReceptorFlags ReceptorFlags;

			/// Type effect flags for this damage
			public DamageTypeFlags TypeFlags;

			// Constructor
			public DamageInfo(float damage, GameObject attacker, GameObject victim, 
				DamageReceptorFlags receptorFlags = DamageReceptorFlags.NORMAL,
				DamageTypeFlags typeFlags = DamageTypeFlags.GENERIC
			) {
				// Every field must be assigned before a struct constructor returns.
				this.Damage = damage;
				this.Attacker = attacker;
				this.Victim = victim;
				this.ReceptorFlags = receptorFlags;
				this.TypeFlags = typeFlags;
			}
		}
	}
}
