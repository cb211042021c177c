/*
 * Keeps game-wide level state and statistics in static fields and turns board events into score,
 * level-ups and weighted random colours. Cube additions and explosions enter through onCubeAdded
 * and processScore, which work out per-colour points, send them to the "GUI" object for display
 * and pass the total to addScore. addScore compares the running score with the current level's
 * experience threshold and, once it is passed, wipes the field and either applies the next level's
 * parameters or ends the game. getColorRandom weights the next colour by the per-colour score
 * totals. cleanUpStatics resets all of this before a new game.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LadderAndStatistics : MonoBehaviour {
	
	/// <summary>
	/// One-based; every level table is read with levelNumber-1.
	/// </summary>
	static public int levelNumber = 1;
	static public int numColors = GetGameConstants.levelsColors[0];
	static public int scoreMultiplier = 1;
	/// <summary>
	/// Indexed by colour number and sized for six colours; the scoring and colour-picking loops
	/// read only the first numColors entries.
	/// </summary>
	static public int[] colorGot = new int[6];
	static public float[] colorScore = new float[6];
	static public float[] colorChances = new float[6];
	static public bool kongregateEnabled = false;
	
	/// <summary>
	/// Two-element pairs: index 0 holds a colour number and index 1 holds a cube count.
	/// </summary>
	static public int[] countLongestChain = new int[2];
	static public int[] countCurrentChain = new int[2];
	static public int[] countLongestExplosion = new int[2];
	/// <summary>
	/// Holds the Time.time at which each level ended, so a level's duration is the difference of
	/// neighbouring entries.
	/// </summary>
	static public UnityScript.Lang.Array timeInLevel = new UnityScript.Lang.Array(GetGameConstants.maxLevel);
	static public float startTime = Time.time;
	static public float score;
	
	static public bool neverTurnedOnTurbo = true;
	static public int maxColorGot = 0;
	static public float maxColorChance = 0;
	static public int countCollisions = 0;
	static public int countCollisionsThisLevel = 0;
	static public int countExplosions = 0;
	static public int countSimpleExplosions = 0;
	static public int timeGameStarted = 0;
	static public int longestSnake = 0;
	
	static public float spawnRateIngame = GetGameConstants.levelsSpawnSpeedModifier[0];
	static public float spawnRateMultiplier = 0.5f;
	static public float timePerMovementIngame = GetGameConstants.baseSpeed;
	static public float timePerMovementMultiplier = 0.5f;
	
	static public void initializeGoogleAnalytics()
	{
	}
	
	static public void doEvent(object eventAction, object eventLabel)
	{
		// Builds a script that loads the analytics library and pushes an event with the game
		// category, the escaped action and label, and the current level as its value; ExternalEval
		// runs it in the hosting web page.
		Application.ExternalEval("(function() {"+
		 "var ga = document.createElement('script'); ga.type = 'text/javascript'; ga.async = true;"+
		 "ga.src = ('https:' == document.location.protocol ? 'https://ssl' : 'http://www') + '.google-analytics.com/ga.js';"+
		 "var s = document.getElementsByTagName('script')[0]; s.parentNode.insertBefore(ga, s);"+
		 "})(); var _gaq = _gaq || []; _gaq.push(['_setAccount', 'UA-00000000-0']); "+
		 " _gaq.push(['_trackEvent', '"+GetGameConstants.category+"','"+escapeForScript(eventAction)+"','"+escapeForScript(eventLabel)+"',"+levelNumber.ToString()+"]);" );
	}
	
	static string escapeForScript(object value)
	{
		if (value == null)
			return string.Empty;
		// Backslashes are doubled before quotes are escaped so the added escapes are not doubled
		// again; for example it's becomes it\'s and stays inside the single-quoted script literal.
		return value.ToString().Replace("\\", "\\\\").Replace("'", "\\'");
	}
	
	static public void cleanUpStatics()
	{
		neverTurnedOnTurbo = true;
		score=0;
		levelNumber = 1;
		scoreMultiplier = 1;
		countExplosions = 0;
		countSimpleExplosions = 0;
		countCollisions = 0;
		countCollisionsThisLevel = 0;
		timeGameStarted = 0;
		countLongestChain = new int[2];
		countCurrentChain = new int[2];
		countLongestExplosion = new int[2];
		longestSnake = 0;
		startTime = Time.time;
		for (var i=0; i< GetGameConstants.maxLevel; i++)
			timeInLevel[i] = 0;
		colorGot = new int[6];
		maxColorGot = 0;
		colorChances = new float[6];
		colorScore = new float[6];
		maxColorChance = 0;
		numColors = GetGameConstants.levelsColors[levelNumber-1];
		var cubesOnSide = GetGameConstants.levelsFieldSize[levelNumber-1];
		// Movement time falls as the field grows: a side of 6 gives baseSpeed*3/sqrt(9), exactly
		// baseSpeed.
		timePerMovementIngame = GetGameConstants.baseSpeed*3/Mathf.Sqrt(cubesOnSide+3);
		spawnRateIngame = GetGameConstants.levelsSpawnSpeedModifier[levelNumber-1];
	}
	
	static int destroyedAt(object colorDestroyed, int colorIndex)
	{
		// colorDestroyed must be an indexable list of destroyed-cube counts per colour.
		return System.Convert.ToInt32(((IList)colorDestroyed)[colorIndex]);
	}
	
	static public void processScore(object colorDestroyed){
		
		var numColorsExploded = 0;
		var colorExplosionScore = new float[6];
		
		countExplosions++;
		
		var explosionScore = 0;
		// Ends up holding the last colour, in loop order, that lost cubes, together with its
		// count.
		var currentColorExplosion = new int[2];
		
		for (var x=0; x<numColors; x++)
			if (destroyedAt(colorDestroyed, x)>0)
			{	
				currentColorExplosion[0] = x;
				currentColorExplosion[1] = destroyedAt(colorDestroyed, x);
				if (countLongestExplosion[1] < destroyedAt(colorDestroyed, x))
				{
					countLongestExplosion[0] = x;
					countLongestExplosion[1] = destroyedAt(colorDestroyed, x);
				}
				numColorsExploded++;
				countSimpleExplosions++;
			}
			
		// A one-colour explosion of the chain's colour extends the streak, so explosions of 4 and
		// then 5 cubes of colour 2 give a chain of (2, 9); anything else restarts the chain.
		if (numColorsExploded == 1)
		{
			if (countCurrentChain[0] == currentColorExplosion[0])
				countCurrentChain[1]+=currentColorExplosion[1];
			else
			{
				countCurrentChain[0] = currentColorExplosion[0];
				countCurrentChain[1] = currentColorExplosion[1];	
			}
		}
		else
		{
			countCurrentChain[0] = currentColorExplosion[0];
			countCurrentChain[1] = currentColorExplosion[1];	
		}
		
		// The current chain already holds the whole streak, so a longest chain of the same colour
		// only grows to it.
		if (countLongestChain[0] == countCurrentChain[0])
			countLongestChain[1] = Mathf.Max(countLongestChain[1], countCurrentChain[1]);
		else if (countLongestChain[1] < countCurrentChain[1])
		{
			countLongestChain[0] = countCurrentChain[0];
			countLongestChain[1] = countCurrentChain[1];	
		}
		
		for (var x=0; x<numColors; x++)
			if (destroyedAt(colorDestroyed, x)>0)
			{
				// Points per colour are the colour multiplier times the colours-exploded bonus
				// times base score times cubes times (1 + over-fix multiplier × (cubes −
				// fixNumberToBurn)); exploding exactly fixNumberToBurn cubes leaves the last
				// factor at 1.
				colorExplosionScore[x] = (GetGameConstants.colorScoreMultiplier[x]*
				(numColorsExploded*GetGameConstants.multiplierForAdditionalColorExplosion)*GetGameConstants.baseScore*destroyedAt(colorDestroyed, x)*
				(1+(GetGameConstants.multiplierForOverFix*(destroyedAt(colorDestroyed, x)-GetGameConstants.fixNumberToBurn))));
				
				// Non-standard control on the player's SnakeHead means turbo, which multiplies the
				// points.
				if (GameObject.Find("ThePlayer").GetComponent<SnakeHead>().standardControl != true)
					colorExplosionScore[x] *= GetGameConstants.scoreMultiplierTurbo;
				
				colorScore[x] += colorExplosionScore[x];
				// explosionScore is an int, so the fractional part of the running total is cut off
				// at each step.
				explosionScore = (int)(explosionScore+colorExplosionScore[x]);
				drawScore(x,colorExplosionScore[x]);
			}
		addScore(explosionScore);
	}
	
	static public void onCubeAdded(object colorNumber){
		var colorIndex = System.Convert.ToInt32(colorNumber);
		float cubeScore = GetGameConstants.colorScoreMultiplier[colorIndex]*GetGameConstants.scoreForAddCube;
		if (GameObject.Find("ThePlayer").GetComponent<SnakeHead>().standardControl != true)
			cubeScore*= GetGameConstants.scoreMultiplierTurbo;
		
		colorScore[colorIndex]+=cubeScore;
		drawScore (colorNumber, cubeScore);
		addScore(cubeScore);
	}
	
	static public void addScore(object value){
		score = score+System.Convert.ToSingle(value);
		// The experience sum for the current level is the score at which the level is left.
		float levelValue = GetGameConstants.levelsExperienceSum(levelNumber);
		
		// At most one level is gained per call, however far the score passes the threshold.
		if (score > levelValue)
		{
			Debug.Log("LevelUP!");
			GameObject.Find("TheField").SendMessage("wipeIt");
			levelNumber++;
			if(levelNumber<=GetGameConstants.maxLevel)
			{
				updateLevelDependentParams();
				GameObject.Find("GUI").SendMessage("drawLevelUp");
			}
			else
			{
				// Past the last level the finish time is recorded, the field is told to end, and
				// the score is held at the final threshold.
				timeInLevel[levelNumber-1] = Time.time;
				GameObject.Find("TheField").SendMessage("theEnd");
				score = levelValue;
			}
		}
	}
	
	static public void updateLevelDependentParams()
	{
		// The check runs before numColors changes, so the old count indexes the colour that
		// follows the previous ones in ColorList.
		if (numColors != GetGameConstants.levelsColors[levelNumber-1])
		{
			GameObject.Find("GUI").SendMessage("makeTextEventFull", new object[]{"New color added!",GetGameConstants.ColorList[numColors],0});
			numColors = GetGameConstants.levelsColors[levelNumber-1];
		}
		var newCubesOnSide = GetGameConstants.levelsFieldSize[levelNumber-1];
		// The field only grows; setUpField receives the growth along each axis.
		if (FieldScript.xSize < newCubesOnSide)
		{
			GameObject.Find("GUI").SendMessage("makeTextEvent", "Field size increased!");
			GameObject.Find("TheField").SendMessage("setUpField",new Vector2(newCubesOnSide-FieldScript.xSize, newCubesOnSide-FieldScript.zSize));
		}
		timePerMovementIngame = GetGameConstants.baseSpeed*3/Mathf.Sqrt(newCubesOnSide+3);
		if (spawnRateIngame != GetGameConstants.levelsSpawnSpeedModifier[levelNumber-1])
		{
			GameObject.Find("GUI").SendMessage("makeTextEvent", "Spawn rate increased!");
			spawnRateIngame = GetGameConstants.levelsSpawnSpeedModifier[levelNumber-1];
		}
		// levelNumber was already raised, so this records the end time of the level just finished.
		timeInLevel[levelNumber-2] = Time.time;
		// The first level's duration is measured from startTime, later ones from the previous
		// level's end.
		if (levelNumber > 2)
			GameObject.Find("GUI").SendMessage("makeTextEventFull", new object[]{"Time spent: "+(System.Convert.ToSingle(timeInLevel[levelNumber-2])-System.Convert.ToSingle(timeInLevel[levelNumber-3])).ToString("f2")+" seconds" ,Color.white, 1});
		else
			GameObject.Find("GUI").SendMessage("makeTextEventFull", new object[]{"Time spent: "+(System.Convert.ToSingle(timeInLevel[levelNumber-2])-(startTime)).ToString("f2")+" seconds" ,Color.white, 1});
		if (countCollisionsThisLevel > 0)
			GameObject.Find("GUI").SendMessage("makeTextEventFull", new object[]{"Collided with obstacles  "+countCollisionsThisLevel+" times" ,Color.white, 2});
		// Collisions for the finished level are added to the total, then the per-level count
		// restarts.
		countCollisions += countCollisionsThisLevel;
		countCollisionsThisLevel = 0;
		KongregateJSTest.runIt();
	}
	
	static public void drawScore(object ColorNumber, object ScoreNumber){
		GameObject.Find("GUI").SendMessage("drawScore",new object[]{ColorNumber, ScoreNumber});
	}
	
	static public void processDestroyedColor(object squareColor){
		var colorIndex = System.Convert.ToInt32(squareColor);
		// Colour numbers outside the array are logged and not counted.
		if (colorIndex<colorGot.Length && colorIndex>=0)
			colorGot[colorIndex]++;
		else
			Debug.Log("Found strange color "+squareColor);
	}
	
	static public int getColorRandom()
	{
		// Weights are each colour's score above the lowest one plus plainScoreAdd*numColors; with
		// scores 10, 4, 4, three colours and plainScoreAdd 1 the weights are 9, 3, 3 and the
		// chances 0.6, 0.2, 0.2.
		var scoreAboveMin = new float[numColors];
		// The negative start lets the first colour set the minimum.
		float minScore = -1;
		for (var x=0; x<numColors; x++)
		{
			scoreAboveMin[x] = colorScore[x];
			if ((scoreAboveMin[x] < minScore) || (minScore < 0))
				minScore = scoreAboveMin[x];
			// Tracks the highest per-colour score seen, cut down to an int.
			if (scoreAboveMin[x] > maxColorGot)
				maxColorGot = System.Convert.ToInt32(scoreAboveMin[x]);
		}
		float weightSum = 0;
		for (var x=0; x<numColors; x++)
		{
			scoreAboveMin[x] -= minScore;
			weightSum += scoreAboveMin[x]+GetGameConstants.plainScoreAdd*numColors;
		}
		
		maxColorChance = 0;
		for (var x=0; x<numColors; x++)
		{
			colorChances[x] = (scoreAboveMin[x]+GetGameConstants.plainScoreAdd*numColors)/weightSum;
			if (colorChances[x] > maxColorChance)
				maxColorChance = colorChances[x];
		}
		var rand = Random.value;
		float border = 0;
		// Walks the cumulative chances and returns the first colour whose upper border lies above
		// the random value.
		for (var x=0; x<numColors; x++)
		{
			if ((((scoreAboveMin[x]+GetGameConstants.plainScoreAdd*numColors)/weightSum)+border)>rand)
				return x;
			border += (scoreAboveMin[x]+GetGameConstants.plainScoreAdd*numColors)/weightSum;
		}
		// Reached only if rounding leaves the random value above every border.
		return 0;
	}
	
	public void Update () {
	}
}
