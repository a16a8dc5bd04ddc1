// Stand-in for Unity's UI Image: how much of it is filled, from 0 to 1.
namespace UnityEngine.UI {
	public class Image : Behaviour {
		float fill = 1f;

		public float fillAmount {
			get { return fill; }
			set { fill = Mathf.Clamp01 (value); }
		}
	}
}
