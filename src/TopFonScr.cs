/*
 * Holds a single public sprite number for the top background.
 */
using UnityEngine;

public class TopFonScr : MonoBehaviour {

	[Tooltip("Номер спрайта верхнего фона")]
	public int fonNum;
}
