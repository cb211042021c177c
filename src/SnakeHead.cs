/*
 * Steers the head of a snake on a grid field. Each frame it reads arrow keys, checks the chosen
 * step against the field and stores it in the static movementVector, which makeMove then applies
 * to the head cube. An eyes object is kept above the head cube and turned to face the move. Start
 * must run first, because it creates the head cube and eyes and fills the statics that the static
 * methods read. SwitchCamera toggles between absolute arrow directions and turns relative to the
 * eyes' facing, along with two camera components and the score multiplier.
 */
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
public class SnakeHead : MonoBehaviour
{
	public Transform Eyes;

	public AudioSource addCubeAudio;

	/// <summary>
	/// Holds addCubeAudio once Start has run, so the static onCurrCubeSet can play it; until then
	/// it is null.
	/// </summary>
	public static object addCubeAudioStatic;

	public Transform wrongWayAudioPrefab;

	public static object wrongWayAudioStatic;

	[NonSerialized]
	public bool standardControl;

	[NonSerialized]
	public bool changeSpeed;

	public float defaultSpeedValue;

	/// <summary>
	/// Shared by every instance; Start overwrites it with defaultSpeedValue.
	/// </summary>
	public static float speedValue = 0.3f;

	/// <summary>
	/// A zero vector means the snake is stopped: makeMove does nothing, and relative control treats
	/// it as not yet started.
	/// </summary>
	public static Vector3 movementVector = new Vector3(0f, 0f, 0f);

	public Camera FPCamera;

	public Transform TheField;

	/// <summary>
	/// May hold a GameObject or a Component; GetTransform resolves either.
	/// </summary>
	public static object CurrCube;

	public static object MyEyes;

	public SnakeHead()
	{
		standardControl = true;
		defaultSpeedValue = 0.3f;
	}

	/// <summary>
	/// Any target that is neither a GameObject nor a Component fails the cast and throws.
	/// </summary>
	private static Transform GetTransform(object target)
	{
		GameObject gameObject = target as GameObject;
		if (gameObject != null)
		{
			return gameObject.transform;
		}
		return ((Component)target).transform;
	}

	/// <summary>
	/// Looks for a public field first, then a public property, on the runtime type; returns null if
	/// neither exists.
	/// </summary>
	private static object GetMemberValue(object target, string name)
	{
		Type type = target.GetType();
		FieldInfo field = type.GetField(name);
		if (field != null)
		{
			return field.GetValue(target);
		}
		PropertyInfo property = type.GetProperty(name);
		return property != null ? property.GetValue(target, null) : null;
	}

	/// <summary>
	/// Null and strings never match; other IConvertible values are compared as doubles, so 0L or
	/// 0.0f equal 0.
	/// </summary>
	private static bool EqualsNumber(object value, int number)
	{
		if (value == null || value is string)
		{
			return false;
		}
		IConvertible convertible = value as IConvertible;
		return convertible != null && Convert.ToDouble(convertible) == number;
	}

	public static void onCurrCubeSet(object Cube)
	{
		CurrCube = Cube;
		((AudioSource)addCubeAudioStatic).Play();
		Transform cubeTransform = GetTransform(CurrCube);
		Vector3 localScale = cubeTransform.localScale;
		// Each axis loses 10 percent, so a scale of 1 becomes 0.9, the same shrink Start gives the
		// first cube.
		localScale.x -= 0.1f * localScale.x;
		localScale.y -= 0.1f * localScale.y;
		localScale.z -= 0.1f * localScale.z;
		cubeTransform.localScale = localScale;
	}

	public virtual void Start()
	{
		addCubeAudioStatic = addCubeAudio;
		SnakeHead.speedValue = defaultSpeedValue;
		CurrCube = UnityEngine.Object.Instantiate(((FieldScript)TheField.GetComponent("FieldScript")).Cube);
		MyEyes = UnityEngine.Object.Instantiate(Eyes);
		Transform eyesTransform = GetTransform(MyEyes);
		Transform cubeTransform = GetTransform(CurrCube);
		eyesTransform.localScale = 0.25f * eyesTransform.localScale;
		cubeTransform.localScale -= 0.1f * cubeTransform.localScale;
		// The first head cube takes one free grid cell.
		FieldScript.gridFree--;
		cubeTransform.SendMessage("createJoint");
		cubeTransform.SendMessage("snakeIt");
		eyesTransform.position = cubeTransform.position;
		Vector3 eyesPosition = eyesTransform.position;
		// The eyes sit 0.5 above the cube's centre; makeMove and Update use the same offset.
		eyesPosition.y = eyesPosition.y + 0.5f;
		eyesTransform.position = eyesPosition;
	}

	public virtual void SwitchCamera()
	{
		standardControl = !standardControl;
		((Behaviour)FPCamera.GetComponent("SmoothFollow")).enabled = !((Behaviour)FPCamera.GetComponent("SmoothFollow")).enabled;
		((Behaviour)FPCamera.GetComponent("CameraEvents")).enabled = !((Behaviour)FPCamera.GetComponent("CameraEvents")).enabled;
		// Disabled SmoothFollow after the toggle means turbo is off, and the multiplier is reset
		// to 1 whatever it was.
		if (((Behaviour)FPCamera.GetComponent("SmoothFollow")).enabled == false)
		{
			LadderAndStatistics.doEvent("Turbo", "disabled");
			LadderAndStatistics.scoreMultiplier = 1;
			return;
		}
		if (LadderAndStatistics.neverTurnedOnTurbo)
		{
			LadderAndStatistics.neverTurnedOnTurbo = false;
		}
		LadderAndStatistics.doEvent("Turbo", "enabled");
		LadderAndStatistics.scoreMultiplier *= GetGameConstants.scoreMultiplierTurbo;
	}

	public virtual void DebugOutput(object angle, object vector)
	{
		Vector3 vectorValue = (Vector3)vector;
		float angleValue = Convert.ToSingle(angle);
		Debug.Log("Angle:" + angle + "; Vector: " + vectorValue.x + " " + vectorValue.y + " " + vectorValue.z + " ");
		Debug.Log("Angle:" + angle + "; Cos:" + Mathf.Cos(angleValue) + "; Sin: " + Mathf.Sin(angleValue) + "; Cos rounded:" + Mathf.Round(Mathf.Cos(angleValue)) + " ; Sin rounded * -1: " + -1 * Mathf.Round(Mathf.Sin(angleValue)) + " ");
	}

	public static Vector3 getMovementVector()
	{
		// Converts the eyes' yaw to radians, then rounds cos and negated sin into a unit grid
		// step: yaw 0 gives (1,0,0), 90 gives (0,0,-1), 180 gives (-1,0,0) and 270 gives (0,0,1).
		float angle = Mathf.PI * GetTransform(MyEyes).eulerAngles.y / 180;
		return new Vector3(Mathf.Round(Mathf.Cos(angle)), 0f, -1 * Mathf.Round(Mathf.Sin(angle)));
	}

	public static Vector3 getMovementVector(object round)
	{
		float angle = Mathf.PI * GetTransform(MyEyes).eulerAngles.y / 180;
		// Null, false, int or double zero, an empty string, a zero char or an empty collection
		// gives the unrounded vector; any other value, even a float 0, gives the rounded one.
		if (((round == null || round is bool && !(bool)round) || (round is int && (int)round == 0) || (round is double && (double)round == 0) || (round is string && (string)round == "") || (round is char && (int)(char)round == 0) || round is System.Collections.ICollection && ((System.Collections.ICollection)round).Count == 0))
		{
			return new Vector3(Mathf.Cos(angle), 0f, -1 * Mathf.Sin(angle));
		}
		else
		{
			return new Vector3(Mathf.Round(Mathf.Cos(angle)), 0f, -1 * Mathf.Round(Mathf.Sin(angle)));
		}
	}

	public static void makeMove()
	{
		// Skips the step while stopped or while the game is paused.
		if (movementVector != new Vector3(0f, 0f, 0f) && !FieldScript.gamePaused)
		{
			Transform cubeTransform = GetTransform(CurrCube);
			Transform eyesTransform = GetTransform(MyEyes);
			cubeTransform.SendMessage("changePositionRelative", movementVector);
			eyesTransform.position = cubeTransform.position;
			Vector3 eyesPosition = eyesTransform.position;
			eyesPosition.y = eyesPosition.y + 0.5f;
			eyesTransform.position = eyesPosition;
		}
	}

	public virtual void PlaySoundFromObject(object prefabToPlay)
	{
		// Plays the copy's AudioSource and destroys the source and the copy once the clip's length
		// has passed.
		object soundObject = UnityEngine.Object.Instantiate((UnityEngine.Object)prefabToPlay);
		((AudioSource)GetTransform(soundObject).GetComponent(typeof(AudioSource))).Play();
		float clipLength = ((AudioSource)GetTransform(soundObject).GetComponent(typeof(AudioSource))).clip.length;
		UnityEngine.Object.Destroy(GetTransform(soundObject).GetComponent(typeof(AudioSource)), clipLength);
		UnityEngine.Object.Destroy(GetTransform(soundObject).gameObject, clipLength);
	}

	public virtual bool checkVectorToGo(object vectorToGo)
	{
		Vector3 vector = (Vector3)vectorToGo;
		// A zero vector is rejected without a sound.
		if (vector == new Vector3(0f, 0f, 0f))
		{
			return false;
		}
		Vector3 cubePosition = GetTransform(CurrCube).position;
		// Looks up the target cell: head at x 3, z 5 with vector (1,0,0) queries (4, 5). A null
		// cell is free; 0 or -1 is blocked; an object passes only if its snaked member equals 0,
		// and one with no such member is blocked.
		object goPosition = FieldScript.getPosition(cubePosition.x + vector.x, cubePosition.z + vector.z);
		if (goPosition == null)
		{
			return true;
		}
		if (EqualsNumber(goPosition, 0))
		{
			PlaySoundFromObject(wrongWayAudioPrefab);
			return false;
		}
		if (EqualsNumber(goPosition, -1))
		{
			PlaySoundFromObject(wrongWayAudioPrefab);
			return false;
		}
		if (EqualsNumber(GetMemberValue(goPosition, "snaked"), 0))
		{
			return true;
		}
		Debug.Log("goPosition is " + goPosition);
		PlaySoundFromObject(wrongWayAudioPrefab);
		return false;
	}

	public virtual void Update()
	{
		// On game over the eyes spin slowly and SmoothFollow is forced on.
		if (FieldScript.gameOverFlag != 1)
		{
			Vector3 caughtMove = new Vector3(0f, 0f, 0f);
			if (standardControl)
			{
				// One key per frame maps to a fixed world axis, with Left first; with no key, the
				// zero vector fails the check and the direction is kept.
				if (Input.GetKeyDown(KeyCode.LeftArrow))
				{
					caughtMove = new Vector3(-1f, 0f, 0f);
				}
				else
				{
					if (Input.GetKeyDown(KeyCode.RightArrow))
					{
						caughtMove = new Vector3(1f, 0f, 0f);
					}
					else
					{
						if (Input.GetKeyDown(KeyCode.DownArrow))
						{
							caughtMove = new Vector3(0f, 0f, -1f);
						}
						else
						{
							if (Input.GetKeyDown(KeyCode.UpArrow))
							{
								caughtMove = new Vector3(0f, 0f, 1f);
							}
						}
					}
				}
				if (checkVectorToGo(caughtMove))
				{
					movementVector = caughtMove;
				}
			}
			else
			{
				if (movementVector == new Vector3(0f, 0f, 0f))
				{
					// Before the first move, arrows act relative to the eyes' facing: Left turns
					// it a quarter turn, so facing (1,0,0) gives (0,0,1); Right turns the other
					// way, Down reverses and Up keeps it.
					Vector3 vector = getMovementVector();
					if (Input.GetKeyDown(KeyCode.LeftArrow))
					{
						caughtMove = new Vector3(-vector.z, 0f, vector.x);
					}
					else
					{
						if (Input.GetKeyDown(KeyCode.RightArrow))
						{
							caughtMove = new Vector3(vector.z, 0f, -vector.x);
						}
						else
						{
							if (Input.GetKeyDown(KeyCode.DownArrow))
							{
								caughtMove = -1f * vector;
							}
							else
							{
								if (Input.GetKeyDown(KeyCode.UpArrow))
								{
									caughtMove = vector;
								}
							}
						}
					}
					if (checkVectorToGo(caughtMove))
					{
						movementVector = caughtMove;
					}
					if (movementVector != new Vector3(0f, 0f, 0f))
					{
						// Maps the direction back to yaw: x 1 gives 0, x -1 gives 180, z 1 gives
						// -90 and z -1 gives 90, matching getMovementVector.
						GetTransform(MyEyes).rotation = Quaternion.Euler(0f, Mathf.Abs(movementVector.x) * (90 - movementVector.x * 90) - movementVector.z * 90, 0f);
					}
				}
				else
				{
					// While moving, only Left and Right turn; both are tested, so Right wins if
					// both are pressed in one frame.
					if (Input.GetKeyDown(KeyCode.LeftArrow))
					{
						caughtMove = new Vector3(-movementVector.z, 0f, movementVector.x);
					}
					if (Input.GetKeyDown(KeyCode.RightArrow))
					{
						caughtMove = new Vector3(movementVector.z, 0f, -movementVector.x);
					}
					if (checkVectorToGo(caughtMove))
					{
						movementVector = caughtMove;
					}
				}
			}
			// Runs every frame, so the eyes keep up with the cube after makeMove or other moves.
			Transform eyesTransform = GetTransform(MyEyes);
			eyesTransform.position = GetTransform(CurrCube).position;
			Vector3 eyesPosition = eyesTransform.position;
			eyesPosition.y = eyesPosition.y + 0.5f;
			eyesTransform.position = eyesPosition;
			if (movementVector != new Vector3(0f, 0f, 0f))
			{
				eyesTransform.rotation = Quaternion.Euler(0f, Mathf.Abs(movementVector.x) * (90 - movementVector.x * 90) - movementVector.z * 90, 0f);
			}
		}
		else
		{
			Transform eyesTransform = GetTransform(MyEyes);
			Vector3 eulerAngles = eyesTransform.eulerAngles;
			eulerAngles.y = eulerAngles.y + 0.05f;
			eyesTransform.eulerAngles = eulerAngles;
			((Behaviour)FPCamera.GetComponent("SmoothFollow")).enabled = true;
		}
	}
}
