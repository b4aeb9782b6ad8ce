/*
 * Scrolls a layer left and recycles its pieces. When the tracked front piece comes within four
 * piece widths to the right of the static cameraTrans, the next piece in array order shifts by the
 * whole strip length. cameraTrans must be set before Tick runs.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour {
	public float speedMultiplier;
	public Transform[] pieces;
	public float xDistanceToTranslate = 100f;
	public float pieceSize = 25f;
	
	private int frontPiece;

	public static Transform cameraTrans = null;
	
	private void Start() {
		frontPiece = pieces.Length - 1;
	}
	
	public void Tick(float interval)
	{
		transform.Translate(-interval * speedMultiplier, 0f, 0f);
		if(pieces[frontPiece].position.x < cameraTrans.position.x + pieceSize * 4f) {
			if(frontPiece == pieces.Length - 1) {
				frontPiece = 0;
			} else {
				frontPiece++;
			}
			// With 4 pieces of size 25, the piece moves 100 units along its own negative x axis.
			pieces[frontPiece].Translate(-pieceSize * pieces.Length, 0f, 0f, Space.Self);
		}
	}
}
