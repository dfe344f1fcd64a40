using UnityEngine;

namespace GameData {
	namespace Weapons {
		/// <summary>
		/// A weapon on a ship; WeaponModule finds these among its children and sets their Owner.
		/// </summary>
		public interface WeaponBehavior {
			GameObject Owner { get; set; }
		}

		/// <summary>
		/// The state of a fire button, sent with the Fire and AltFire messages.
		/// </summary>
		public enum WeaponFireState {
			BUTTONDOWN,
			BUTTONHELD,
			BUTTONUP
		}
	}
}
