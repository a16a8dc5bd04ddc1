// Stand-in for the curved world shader asset's global controller: the two bends that the shader would draw.
using UnityEngine;

namespace VacuumShaders.CurvedWorld {
	public class CurvedWorld_GlobalController : MonoBehaviour {
		public float _V_CW_X_Bend_Size_GLOBAL;
		public float _V_CW_Y_Bend_Size_GLOBAL;
	}
}
