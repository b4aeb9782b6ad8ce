using System;
using UnityEngine;

/// <summary>
/// One entry of WaveManager's moves or comboMoves: which hero move answers it and which enemy (or
/// combo set of enemies) it spawns.
/// </summary>
[Serializable]
public class WaveManagerMove
{
	/// <summary>
	/// The landing at the start of a level: when it starts, its slow motion and its camera path.
	/// </summary>
	[Serializable]
	public class IntroDrop
	{
		// Set by WaveManager from the hero's "landing" clip.
		public float dropAnimLength = 1f;

		// Key values are camera shot indices / 100 (0.03 is shot 3), key times any scale.
		public AnimationCurve cameraPointsCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));

		// Frames after the level's first frame before the landing clip is released.
		public int frameDelayFromLevelStart = 5;

		// Time scale over the landing (0..1 of the clip).
		public AnimationCurve slomoCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
	}

	public string referenceName;

	// Index into HeroController.heroMoves.
	public int heroMoveId;

	// Index into EnemyManager.moveList.
	public int enemyMoveId;

	// Index into EnemyManager.multiMoveList (combo moves).
	public int enemyMultiMoveId;

	// Glyph direction 0..3 chosen for this copy.
	[NonSerialized]
	public int glyph;

	public WaveManagerMove Copy(int glyph)
	{
		WaveManagerMove move = (WaveManagerMove)MemberwiseClone();
		move.glyph = glyph;
		return move;
	}
}
