using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FieldScript : MonoBehaviour
{
	public PlayCube Cube;                        // - the cube prefab: the head and every loose cube
	public Transform StoneCubePrefab;
	public Transform GameOverPrefab;

	static public bool gamePaused = true;
	static public int gameOverFlag = 0;          // - 1 once the game is over
	static public int gridFree = 0;              // - free cells of the field
	static public int xSize = 0;
	static public int zSize = 0;

	// Cell (x, z) is stored at [x + gridOffset, z + gridOffset]: room for the largest field and a
	// border cell on each side. A field of n cells runs from -(n/2) to n-n/2-1, so growing by one
	// adds a column on alternating sides and keeps the field centred on 0.
	static int gridOffset = System.Linq.Enumerable.Max(GetGameConstants.levelsFieldSize) / 2 + 1;
	static object[,] grid = new object[2 * gridOffset + 1, 2 * gridOffset + 1];

	float moveTime;
	float spawnTime;

	static void resetStatics()
	{
		gamePaused = true;
		gameOverFlag = 0;
		grid = new object[2 * gridOffset + 1, 2 * gridOffset + 1];
		gridFree = 0;
		xSize = 0;
		zSize = 0;
		SnakeHead.movementVector = new Vector3(0, 0, 0);
	}

	static int cell(float coordinate)
	{
		return (int)Mathf.Round(coordinate);
	}

	static bool inField(int x, int z)
	{
		return x >= -(xSize / 2) && x < xSize - xSize / 2 && z >= -(zSize / 2) && z < zSize - zSize / 2;
	}

	/// <summary>
	/// null off the stored grid, -1 on a stored cell outside the field, else the cube in the cell,
	/// or null when it is free.
	/// </summary>
	static public object getPosition(float x, float z)
	{
		int i = cell(x) + gridOffset, j = cell(z) + gridOffset;
		if (i < 0 || j < 0 || i >= grid.GetLength(0) || j >= grid.GetLength(1))
			return null;
		if (!inField(cell(x), cell(z)))
			return -1;
		return grid[i, j];
	}

	// Cells outside the field are ignored: a new cube frees (-50, -50).
	static public void freePosition(float x, float z)
	{
		if (inField(cell(x), cell(z)))
			grid[cell(x) + gridOffset, cell(z) + gridOffset] = null;
	}

	/// <summary>
	/// A free cell of the field takes the cube. The head takes a loose cube in the cell as the new
	/// head, and collides with the border, its own body or a stone; it does not move then.
	/// </summary>
	static public bool setPosition(object cube, Vector3 pos)
	{
		int x = cell(pos.x), z = cell(pos.z);
		object there = getPosition(x, z);
		if (there == null && inField(x, z))
		{
			grid[x + gridOffset, z + gridOffset] = cube;
			return true;
		}
		if (cube != SnakeHead.CurrCube)
			return false;

		PlayCube head = (PlayCube)cube;
		PlayCube taken = there as PlayCube;
		if (taken != null && taken.snaked == 0)
		{
			// Straight entry: the head did not turn on this step.
			Vector3 step = new Vector3(x - head.transform.position.x, 0, z - head.transform.position.z);
			bool straight = head.previousCube == null;
			if (!straight)
			{
				Transform behind = ((PlayCube)head.previousCube).transform;
				straight = new Vector3(head.transform.position.x - behind.position.x, 0, head.transform.position.z - behind.position.z) == step;
			}
			taken.setPrevCube(head);
			head.setNextCube(taken);
			SnakeHead.onCurrCubeSet(taken);
			LadderAndStatistics.onCubeAdded(taken.colorNumber);
			// A cube taken from the side only joins, so the run can grow past fixNumberToBurn.
			if (straight)
				explode();
			return false;
		}

		LadderAndStatistics.countCollisionsThisLevel++;
		CameraEvents.shake();
		SnakeHead.movementVector = new Vector3(0, 0, 0);
		if (there is StoneCube)
			((StoneCube)there).remove();
		return false;
	}

	// Number of cubes of the head's colour in a row from the head back.
	static int runAtHead()
	{
		PlayCube head = (PlayCube)SnakeHead.CurrCube;
		int run = 0;
		for (PlayCube c = head; c != null && c.colorNumber == head.colorNumber; c = (PlayCube)c.previousCube)
			run++;
		return run;
	}

	// Removes the run at the head while it is long enough, then the run behind it in the same
	// explosion; the snake's last cube stays.
	static void explode()
	{
		int[] colorDestroyed = new int[6];
		int destroyed = 0;
		for (int run = runAtHead(); run >= GetGameConstants.fixNumberToBurn; run = runAtHead())
			for (int i = 0; i < run; i++)
			{
				PlayCube head = (PlayCube)SnakeHead.CurrCube;
				head.remove();
				if (SnakeHead.CurrCube == head)
					break;
				colorDestroyed[head.colorNumber]++;
				destroyed++;
				LadderAndStatistics.processDestroyedColor(head.colorNumber);
			}
		if (destroyed > 0)
			LadderAndStatistics.processScore(colorDestroyed);
	}

	/// <summary>A random free cell of the field, or false when there is none.</summary>
	static public object getRandomPositionWithConstraints()
	{
		List<Vector3> free = new List<Vector3>();
		for (int x = -(xSize / 2); x < xSize - xSize / 2; x++)
			for (int z = -(zSize / 2); z < zSize - zSize / 2; z++)
				if (grid[x + gridOffset, z + gridOffset] == null)
					free.Add(new Vector3(x, 0, z));
		if (free.Count == 0)
			return false;
		return free[Random.Range(0, free.Count)];
	}

	static public void restartGame(GameObject gameOverScreen)
	{
		LadderAndStatistics.cleanUpStatics();
		resetStatics();
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>The field grows by add.x columns and add.y rows; cubes keep their cells.</summary>
	public virtual void setUpField(Vector2 add)
	{
		int cells = xSize * zSize;
		xSize += (int)add.x;
		zSize += (int)add.y;
		gridFree += xSize * zSize - cells;
	}

	public virtual void setSpawnTimer(object time)
	{
		spawnTime = System.Convert.ToSingle(time) / LadderAndStatistics.spawnRateIngame;
		if (!GameObject.Find("ThePlayer").GetComponent<SnakeHead>().standardControl)
			spawnTime *= LadderAndStatistics.spawnRateMultiplier;
	}

	// Level up: the loose cubes go, and every TimeBetweenBlackCubeSpawn levels a stone rises.
	public virtual void wipeIt()
	{
		foreach (object cube in grid)
			if (cube is PlayCube && ((PlayCube)cube).snaked == 0)
				((PlayCube)cube).remove();
		if (LadderAndStatistics.levelNumber % GetGameConstants.TimeBetweenBlackCubeSpawn == 0 && gridFree > 0)
		{
			gridFree--;
			Instantiate(StoneCubePrefab);
		}
	}

	public virtual void theEnd()
	{
		((Transform)Instantiate(GameOverPrefab)).GetComponent<GameOver>().run();
	}

	public virtual void Start()
	{
		resetStatics();
		int cubesOnSide = GetGameConstants.levelsFieldSize[LadderAndStatistics.levelNumber - 1];
		setUpField(new Vector2(cubesOnSide, cubesOnSide));
	}

	public virtual void Update()
	{
		if (gameOverFlag == 1)
			return;
		if (Input.GetKeyDown(KeyCode.Space))
			gamePaused = !gamePaused;
		if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl))
			GameObject.Find("ThePlayer").SendMessage("SwitchCamera");
		if (gamePaused)
			return;

		bool standardControl = GameObject.Find("ThePlayer").GetComponent<SnakeHead>().standardControl;
		moveTime -= Time.deltaTime;
		if (moveTime <= 0)
		{
			moveTime = LadderAndStatistics.timePerMovementIngame * (standardControl ? 1 : LadderAndStatistics.timePerMovementMultiplier);
			SnakeHead.makeMove();
		}
		// The new cube's Start sets the timer for the next one.
		spawnTime -= Time.deltaTime;
		if (spawnTime <= 0)
		{
			if (gridFree > 0)
			{
				gridFree--;
				Instantiate(Cube);
			}
			else
				theEnd();
		}
	}
}
