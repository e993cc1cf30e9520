/// <summary>
/// Holders of the run's counters (RM_GameManager_Property, RM_Runner_Property). Reference types,
/// so a holder kept in a dictionary can be changed in place.
/// </summary>
public class SecretKeeper {

	public class UINT {
		private uint value;

		public UINT(uint value) {
			this.value = value;
		}

		public uint Value {
			get { return value; }
			set { this.value = value; }
		}
	}

	public class FLOAT {
		private float value;

		public FLOAT(float value) {
			this.value = value;
		}

		public float Value {
			get { return value; }
			set { this.value = value; }
		}
	}
}
