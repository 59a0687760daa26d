/*
 * Animates one 3D puzzle piece and keeps its orientation (0 to 3) and flipped state.
 * TurnClockwise, TurnCounterClockwise and Flip each disable the BoxCollider and play a sound
 * unless the screen is reloading. Each then chains three Go tweens of a third of
 * GUIMovementDuration: lift 2 on local y, rotate, drop to local zero. Finally it re-enables the
 * collider and resolves the returned promise. The orientation and flipped fields change
 * synchronously on the call, before any tween ends. MoveUV offsets the child mesh's UVs to a
 * random atlas cell, and AnimateButtons fires the button animators.
 */
using UnityEngine;
using Assets.Scripts.GameScreen;
using Promises;

public class PieceHandler : MonoBehaviour {

	/// <summary>
	/// Kept in 0 to 3 and wrapped by the turn methods.
	/// </summary>
	public int orientation;
	public bool flipped;
	public int CircleZDisplacement;
	public int PriceTagXPlace;
	public GameObject[] EffectTransforms;
	public int PieceIndex;

	[SerializeField]
	private GameObject[] buttons;
	/// <summary>
	/// UV offset currently applied, kept so MoveUV can subtract it before adding the next one.
	/// </summary>
	private Vector2 currentOffset = new Vector2(0,0);

	/// <summary>
	/// Resets only the data fields, the effect positions and the button rotations; the piece's own
	/// transform is not rotated back. Effect y values are made non-negative, which undoes the
	/// mirroring done by Flip.
	/// </summary>
	public void ResetOrientation()
	{
		orientation = 0;
		flipped = false;
		foreach(GameObject EffectTransform in EffectTransforms)
		{
			EffectTransform.transform.localPosition = new Vector3(EffectTransform.transform.localPosition.x, Mathf.Abs(EffectTransform.transform.localPosition.y), EffectTransform.transform.localPosition.z);
		}

		foreach(GameObject go in buttons)
		{
			go.transform.localRotation = Quaternion.identity;
		}
	}

	public Promise TurnClockwise()
	{
		Deferred def = new Deferred();

		GetComponent<BoxCollider>().enabled = false;

		// Captured before the tweens start, so the target angle is 90 degrees from the rotation at
		// call time.
		float currentyrot = transform.localRotation.eulerAngles.y;

		if(!MainGameScreenManager.Instance.Reloading)
			MonoBehaviourSingleton<SoundManager>.Instance.Play("TilePutDown");
		
		Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
		      .localPosition(new Vector3(transform.localPosition.x, transform.localPosition.y + 2,transform.localPosition.z),false)
		      .onComplete((AbstractGoTween tween) => {
			// Nested in onComplete so the lift finishes before the rotation starts, and the
			// rotation finishes before the drop.
			Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
			      .localRotation(Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, (currentyrot + 90),transform.localRotation.eulerAngles.z)),false)
			      .onComplete((AbstractGoTween t2) => {
				Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
				      .localPosition(Vector3.zero,false)
				      .onComplete((AbstractGoTween t3) => {
					GetComponent<BoxCollider>().enabled = true;
					def.Resolve();
				}));
			}));
		}));

		// When flipped, a visual clockwise turn counts down instead. Example: flipped with
		// orientation 0 becomes 3.
		if(!flipped)
		{
			orientation++;
			if(orientation > 3)
				orientation = 0;
		}
		else
		{
			orientation--;
			if(orientation < 0)
				orientation = 3;
		}

		return def.Promise();
	}

	public Promise TurnCounterClockwise()
	{
		Deferred def = new Deferred();

		GetComponent<BoxCollider>().enabled = false;

		float currentyrot = transform.localRotation.eulerAngles.y;

		if(!MainGameScreenManager.Instance.Reloading)
			MonoBehaviourSingleton<SoundManager>.Instance.Play("TilePutDown");
		
		Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
		      .localPosition(new Vector3(transform.localPosition.x, transform.localPosition.y + 2,transform.localPosition.z),false)
		      .onComplete((AbstractGoTween tween) => {
			Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
			      .localRotation(Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, (currentyrot - 90),transform.localRotation.eulerAngles.z)),false)
			      .onComplete((AbstractGoTween t2) => {
				Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
				      .localPosition(Vector3.zero,false)
				      .onComplete((AbstractGoTween t3) => {
					GetComponent<BoxCollider>().enabled = true;
					def.Resolve();
				}));
			}));
		}));

		// Mirror of TurnClockwise: unflipped counts down, flipped counts up, both wrapping within
		// 0 to 3.
		if(!flipped)
		{
			orientation--;
			if(orientation < 0)
				orientation = 3;
		}
		else
		{
			orientation++;
			if(orientation > 3)
				orientation = 0;
		}

		return def.Promise();
	}

	public Promise Flip(bool xAxis)
	{
		Deferred def = new Deferred();
		
		GetComponent<BoxCollider>().enabled = false;

		if(!MainGameScreenManager.Instance.Reloading)
			MonoBehaviourSingleton<SoundManager>.Instance.Play("TilePutDown");

		Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
		      .localPosition(new Vector3(transform.localPosition.x, transform.localPosition.y + 2,transform.localPosition.z),false)
		      .onComplete((AbstractGoTween tween) => {
			// True rotates 180 degrees about local x; false rotates 180 degrees about local z.
			if(xAxis)
			{
				Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
				      .localRotation(Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x + 180, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z)),false)
				      .onComplete((AbstractGoTween t2) => {
					foreach(GameObject go in buttons)
					{
						// flipped has already been toggled synchronously before this callback
						// runs, so it holds the new state here. Buttons turn 180 degrees about z
						// when the piece is now flipped.
						if(flipped)
						{
							go.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,180f));
						}
						else
						{
							go.transform.localRotation = Quaternion.identity;
						}
					}
					foreach(GameObject EffectTransform in EffectTransforms)
					{
						// Mirrors each effect position in local y, so a second flip restores it.
						EffectTransform.transform.localPosition = new Vector3(EffectTransform.transform.localPosition.x, -EffectTransform.transform.localPosition.y, EffectTransform.transform.localPosition.z);
					}
					
					Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
					      .localPosition(Vector3.zero,false)
					      .onComplete((AbstractGoTween t3) => {
						GetComponent<BoxCollider>().enabled = true;
						def.Resolve();
					}));
				}));
			}
			else
			{
				Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
				      .localRotation(Quaternion.Euler(new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z + 180)),false)
				      .onComplete((AbstractGoTween t2) => {
					foreach(GameObject go in buttons)
					{
						if(flipped)
						{
							go.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,180f));
						}
						else
						{
							go.transform.localRotation = Quaternion.identity;
						}
					}
					foreach(GameObject EffectTransform in EffectTransforms)
					{
						EffectTransform.transform.localPosition = new Vector3(EffectTransform.transform.localPosition.x, -EffectTransform.transform.localPosition.y, EffectTransform.transform.localPosition.z);
					}
					
					Go.to(transform, ParameterHolder.Instance.GUIMovementDuration/3f, new GoTweenConfig()
					      .localPosition(Vector3.zero,false)
					      .onComplete((AbstractGoTween t3) => {
						GetComponent<BoxCollider>().enabled = true;
						def.Resolve();
					}));
				}));
			}
		}));
		// Runs synchronously before any tween callback.
		flipped = !flipped;

		return def.Promise();

	}

	[ContextMenu("MoveUV")]
	public void MoveUV(System.Random rand)
	{
		const int numElements = 4;
		const int numTypes = 8;

		// Picks one of 4 columns (steps of 0.25) and one of 8 rows (steps of 0.125). Example:
		// draws 2 and 5 give (0.5, 0.625).
		Vector2 newOffset = new Vector2(rand.Next(0, numElements) * (1f/numElements), rand.Next(0, numTypes) * (1f/numTypes));

		Transform child = transform.GetChild(0);
		// MeshFilter.mesh gives this object its own mesh instance, so the UV change affects only
		// this piece.
		Mesh mesh = child.GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;
		for(int i=0; i<uvs.Length; i++)
		{
			// Removing the old offset before adding the new one stops offsets from accumulating.
			uvs[i] -= currentOffset;
			uvs[i] += newOffset;
		}
		currentOffset = newOffset;
		mesh.uv = uvs;
	}

	public void AnimateButtons()
	{
		foreach(GameObject butt in buttons)
		{
			// Sets the animator speed from the options before triggering, so the effect plays at
			// the chosen speed.
			butt.GetComponent<Animator>().speed = OptionsManager.Instance.CurrentAnimationSpeedMultiplier;
			butt.GetComponent<Animator>().SetTrigger("Effect");
		}
	}
}
