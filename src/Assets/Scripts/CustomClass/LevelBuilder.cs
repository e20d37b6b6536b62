/*
 * Reads level definitions from the Levels text resource, builds each level's data and background,
 * and places fruits and bonuses on a grid of table cells. Start parses the file into story levels
 * and one template per special mode. LevelBuild turns a level number into a LevelData from the
 * fixed list, a mode template or a random mix. NewFruit and NewBonus put objects in free cells
 * tracked by m_ThingsOnTable, and the objects' events move them out into the stain list or to
 * LevelOver; LevelClear retires everything at once.
 */
using System; 

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class LevelBuilder:MonoBehaviour{
	/// <summary>
	/// Half-extent of the grid on x and z; cells start at -m_vGrid and advance by m_vGridStep.
	/// </summary>
	private Vector2 m_vGrid = new Vector2 (4.5f,5.5f);
	private Vector2 m_vGridStep = new Vector2 (1.5f,1.1f);
	/// <summary>
	/// Number of columns and rows as floats, set in Start.
	/// </summary>
	private Vector2 m_vPositions;
	/// <summary>
	/// Probe limit for RandomPosition, one try per cell.
	/// </summary>
	private int m_nIterationsMaxPerPositionGeneration;
	public Fruit[] m_FruitTemplates;
	public Bonus[] m_BonusTemplates;
	public GameObject m_Bg;
	public EffectManager m_Effects;
	private List<LevelData> m_Levels =new List<LevelData>();
	/// <summary>
	/// Maps a cell's Vector2 key to the object in it. Keys compare by value, so a recomputed cell
	/// position finds its entry.
	/// </summary>
	private Hashtable m_ThingsOnTable = new Hashtable();
	/// <summary>
	/// Hit or exploded objects left on the table, oldest first, capped at m_nStainsMax.
	/// </summary>
	private List<TableObject> m_Stains = new List<TableObject>();
	
	public string m_sTexturePathSet="Set/";
	public string m_sTexturePathFruit="Fruits/";
	public string m_sTexturePathBonus="Bonus/";
	
	private LevelData m_DataBlitz;
	private LevelData m_DataVs;
	private LevelData m_DataRandom;
	private LevelData m_DataSurvival;
	private FisherYatesShuffler<int> m_Shuffler = new FisherYatesShuffler<int>();
	private int m_nBackgrounds = 8;
	private int m_nStainsMax=25;

	void Start () {		
		// At an aspect of exactly 0.75, both half-width and column step grow by 1.1125, so the
		// column count stays 6 and the grid only spreads wider.
		if(Camera.main.aspect == 0.75f){
		  m_vGrid.x *= 1.1125f;
		  m_vGridStep.x *= 1.1125f;
		}


		// Extent over step: 4.5*2/1.5 gives 6 columns and 5.5*2/1.1 about 10 rows, so about 60
		// probes.
		m_vPositions = new Vector2 (m_vGrid.x*2/m_vGridStep.x , m_vGrid.y*2/m_vGridStep.y);
		m_nIterationsMaxPerPositionGeneration = (int)(m_vPositions.x * m_vPositions.y);
		
		// Blank lines are dropped, so every entry has a first character to switch on.
		var l_LevelsStudy = (Resources.Load("Levels",typeof(TextAsset)) as TextAsset).text.Split(new String[]{"\n","\r\n"},StringSplitOptions.RemoveEmptyEntries);
		foreach(var l_sLevelStudy in l_LevelsStudy){			
			switch (l_sLevelStudy[0]) {			
				// A tab line adds fruit data to the last ordinary level, even if a mode line came
				// in between, so it must follow a level line.
				case ('\t'):
				m_Levels[m_Levels.Count-1].FromFileFruitStudy(l_sLevelStudy);
				break;			
				case ('V'):
				LevelVsStudy(l_sLevelStudy);
				break;
				case ('B'):
				LevelBlitzStudy(l_sLevelStudy);
				break;
				case ('R'):
				LevelRandomStudy(l_sLevelStudy);
				break;
				case ('S'):
				LevelSurvivalStudy(l_sLevelStudy);
				break;
				// Any other first character starts a new story level, so file order sets the level
				// index.
				default:
				StudyLevel(l_sLevelStudy);
				break;
			}	
		}
	}
	
	private void StudyLevel(string p_sInput){
		var l_CurrentLevel = new LevelData();
		l_CurrentLevel.FromFileLevelStudy(p_sInput);
		m_Levels.Add(l_CurrentLevel);
	}	
	private void LevelBlitzStudy(string p_sData){
		m_DataBlitz = new LevelData();
		m_DataBlitz.FromFileLevelStudy(p_sData);
	}
	private void LevelSurvivalStudy(string p_sData){
		m_DataSurvival = new LevelData();
		m_DataSurvival.FromFileLevelStudy(p_sData);
		// Survival replaces the file's fruit mix: indices 0–6 have weight 5 and are to hit, 7 has
		// weight 1 and is to avoid, and 8 has weight 0.
		m_DataSurvival.Probability = new int[]{5,5,5,5,5,5,5,1,0};
		m_DataSurvival.Ok = new bool[]{true,true,true,true,true,true,true,false,true};
	}
	private void LevelVsStudy(string p_sData){
		m_DataVs = new LevelData();
		m_DataVs.FromFileLevelStudy(p_sData);
	}	
	private void LevelRandomStudy(string p_sData){
		m_DataRandom = new LevelData();
		m_DataRandom.FromFileLevelStudy(p_sData);
	}
	
	/// <summary>
	/// Shuffling 0–6 and taking the first three picks three distinct fruit types, each with weight
	/// 7 and to hit. Timing and goal come from the B template.
	/// </summary>
	private LevelData LevelBlitzCreate(){		
		int[] l_nIds = new int[]{0,1,2,3,4,5,6};
		m_Shuffler.Shuffle(l_nIds);
		var l_Data = new LevelData();
		l_Data.Probability[l_nIds[0]]=7;
		l_Data.Ok[l_nIds[0]]=true;
		l_Data.Probability[l_nIds[1]]=7;
		l_Data.Ok[l_nIds[1]]=true;
		l_Data.Probability[l_nIds[2]]=7;
		l_Data.Ok[l_nIds[2]]=true;		
		l_Data.FruitsPerWave = m_DataBlitz.FruitsPerWave;
		l_Data.SpawnTime = m_DataBlitz.SpawnTime;		
		l_Data.Goal = m_DataBlitz.Goal;
		l_Data.TimeBetweenWaves = m_DataBlitz.TimeBetweenWaves;
		l_Data.TimeToExplode = m_DataBlitz.TimeToExplode;
		return l_Data;
	}
	private LevelData LevelRandomCreate(int p_nLevel){			
		// Type 7 is left out of the pool. Two picks are targets at weight 6, and two are to avoid
		// with a weight of 1 to 3, since the integer Range excludes 4.
		int[] l_nIds = new int[]{0,1,2,3,4,5,6,8};
		m_Shuffler.Shuffle(l_nIds);
		var l_Data = new LevelData();
		l_Data.Probability[l_nIds[0]]=6;
		l_Data.Ok[l_nIds[0]]=true;
		l_Data.Probability[l_nIds[1]]=6;
		l_Data.Ok[l_nIds[1]]=true;
		l_Data.Probability[l_nIds[2]]=UnityEngine.Random.Range(1,4);
		l_Data.Ok[l_nIds[2]]=false;
		l_Data.Probability[l_nIds[3]]=UnityEngine.Random.Range(1,4);
		l_Data.Ok[l_nIds[3]]=false;		
		l_Data.FruitsPerWave = m_DataRandom.FruitsPerWave;
		l_Data.SpawnTime = m_DataRandom.SpawnTime;		
		l_Data.Goal = m_DataRandom.Goal;
		l_Data.TimeBetweenWaves = m_DataRandom.TimeBetweenWaves;
		l_Data.TimeToExplode = m_DataRandom.TimeToExplode;
		return l_Data;
	}	
	private LevelData LevelSurvivalCreate(){		
		var l_Data = new LevelData();		
		// Copied element by element so the built level never shares arrays with the template.
		for(int l_nIndex = 0 ;l_nIndex<m_DataSurvival.Probability.Length;l_nIndex++){
			l_Data.Probability[l_nIndex]=m_DataSurvival.Probability[l_nIndex];
			l_Data.Ok[l_nIndex]=m_DataSurvival.Ok[l_nIndex];
		}					
		l_Data.FruitsPerWave = m_DataSurvival.FruitsPerWave;
		l_Data.SpawnTime = m_DataSurvival.SpawnTime;		
		l_Data.Goal = m_DataSurvival.Goal;		
		l_Data.TimeBetweenWaves = m_DataSurvival.TimeBetweenWaves;
		l_Data.TimeToExplode = m_DataSurvival.TimeToExplode;
		return l_Data;
	}
	/// <summary>
	/// Four distinct types at equal weight 2, two to hit and two to avoid.
	/// </summary>
	private LevelData LevelVsCreate(){		
		int[] l_nIds = new int[]{0,1,2,3,4,5,6};
		m_Shuffler.Shuffle(l_nIds);
		var l_Data = new LevelData();
		l_Data.Probability[l_nIds[0]]=2;
		l_Data.Ok[l_nIds[0]]=true;
		l_Data.Probability[l_nIds[1]]=2;
		l_Data.Ok[l_nIds[1]]=true;
		l_Data.Probability[l_nIds[2]]=2;
		l_Data.Ok[l_nIds[2]]=false;
		l_Data.Probability[l_nIds[3]]=2;
		l_Data.Ok[l_nIds[3]]=false;
		l_Data.FruitsPerWave = m_DataVs.FruitsPerWave;
		l_Data.SpawnTime = m_DataVs.SpawnTime;		
		l_Data.Goal = m_DataVs.Goal;
		l_Data.TimeBetweenWaves = m_DataVs.TimeBetweenWaves;
		l_Data.TimeToExplode = m_DataVs.TimeToExplode;
		return l_Data;
	}
	
	/// <summary>
	/// Only objects still found in the table are retired; an unknown sender is left as it is.
	/// </summary>
	private void Handle_Disappeared(object sender){
		Vector2 l_vPositionKey;
		if(!GetPositionKey(sender as TableObject,out l_vPositionKey)){			
			return;
		}
		m_ThingsOnTable.Remove(l_vPositionKey);		
		(sender as TableObject).State = TableObject.eState.LevelOver;
	}
	
	private void Handle_HitOrExploded(object sender){			
		// Added before the lookup, so the object counts as a stain even if its cell is not found.
		m_Stains.Add((TableObject)sender);				
		Vector2 l_vPositionKey;	
		if(!GetPositionKey(sender as TableObject,out l_vPositionKey)){			
			return;
		}
		
		m_ThingsOnTable.Remove(l_vPositionKey);
		// With the cap at 25, the 26th stain retires the oldest, keeping the list at 25.
		if(m_Stains.Count>m_nStainsMax){ // riciclo delle macchie(avanzate)
			(m_Stains[0]).State = TableObject.eState.LevelOver;
			m_Stains.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// The LevelController.eMode values are checked first, so a level number equal to one of them
	/// builds that mode instead of a story level.
	/// </summary>
	public LevelData LevelBuild(int p_nLevel){			
		LevelClear();		
		LevelData l_CurrentLevel=null;		
		if(p_nLevel==(int)LevelController.eMode.Survival){
			l_CurrentLevel = LevelSurvivalCreate();			
			ActivateSet(UnityEngine.Random.Range(0,m_nBackgrounds));
		}	
		else if(p_nLevel==(int)LevelController.eMode.Vs){
			l_CurrentLevel = LevelVsCreate();			
			ActivateSet(UnityEngine.Random.Range(0,m_nBackgrounds));
		}
		else if(p_nLevel==(int)LevelController.eMode.Blitz){
			l_CurrentLevel = LevelBlitzCreate();			
			ActivateSet(UnityEngine.Random.Range(0,m_nBackgrounds));
		}
		else{
			// Story levels cycle through the 8 backgrounds; for example, level 10 loads
			// "Set/Set02". Past the end of the file, each call makes a new random level.
			ActivateSet(p_nLevel%m_nBackgrounds);
			if(p_nLevel<m_Levels.Count){
				l_CurrentLevel = m_Levels[p_nLevel];						
			}
			else{
				l_CurrentLevel = LevelRandomCreate(p_nLevel);
			}
		}		
		return l_CurrentLevel;
	}
	
	protected void ActivateSet(int p_nSet){
		m_Bg.renderer.material.mainTexture=Resources.Load(m_sTexturePathSet + "Set0"+ p_nSet) as Texture2D;
		// Frees the previous background texture once nothing references it.
		Resources.UnloadUnusedAssets();
	}

	public void LevelClear(){
		foreach(DictionaryEntry l_TableElem in m_ThingsOnTable){
			((TableObject)l_TableElem.Value).State = TableObject.eState.LevelOver;
		}
		foreach(var l_TableElem in m_Stains){
			l_TableElem.State = TableObject.eState.LevelOver;
		}
		m_ThingsOnTable.Clear();
		m_Stains.Clear();
	}
	
	/// <summary>
	/// Picks a random cell and, if it is taken, probes forward along the row, wrapping to the next
	/// row and then back to row 0. After one try per cell it logs and returns the last probed cell
	/// even if occupied.
	/// </summary>
	private Vector2 RandomPosition(){
		int l_nIterationsNext = m_nIterationsMaxPerPositionGeneration;
		int l_nColumn = (int)UnityEngine.Random.Range(0f,m_vPositions.x);
		int l_nRow = (int)UnityEngine.Random.Range(0f,m_vPositions.y);
		// Column 0 maps to x -4.5 and column 5 to 3.0; row r maps to r*1.1-5.5.
		var l_RequestedPosition = new Vector2 (l_nColumn*m_vGridStep.x-m_vGrid.x,l_nRow*m_vGridStep.y-m_vGrid.y);
		while(m_ThingsOnTable.ContainsKey(l_RequestedPosition)){
			l_nIterationsNext--;
			if(l_nIterationsNext<=0){
				Debug.Log("Aiuto, non trovo posti!");
				break;
			}				
			
			l_nColumn++;
			if(l_nColumn >= (int)m_vPositions.x){				
				l_nColumn = 0;
				l_nRow++;
				if(l_nRow >= (int)m_vPositions.y){					
					l_nRow = 0;
				}				
			}			
			l_RequestedPosition = new Vector2 (l_nColumn*m_vGridStep.x-m_vGrid.x,l_nRow*m_vGridStep.y-m_vGrid.y);
		}		
		return l_RequestedPosition;
	}
	
	/// <summary>
	/// Height rises by 0.2 per unit toward lower z and by 0.02 per unit toward lower x; for
	/// example, cell (-4.5,-5.5) sits at 2+2.2+0.18 = 4.38.
	/// </summary>
	protected float FruitHeight(Vector2 p_vCoords){
		return 2+(m_vGrid.y-p_vCoords.y)*.2f+(m_vGrid.x-p_vCoords.x)*.02f;
	}
	
	public Fruit NewFruit(Fruit.eType p_Type){
		return InstantiateTableObject(true,(int)p_Type) as Fruit;
	}
	
	public Bonus NewBonus(Bonus.eType p_Type){
		return InstantiateTableObject(false,(int)p_Type) as Bonus;
	}
	
	/// <summary>
	/// The grid's second coordinate becomes world z, and the template is chosen by the type's enum
	/// value.
	/// </summary>
	private TableObject InstantiateTableObject(bool p_bFruit,int p_Type){
		var l_vPositionKey = RandomPosition();
		Vector3 l_vPosition = new Vector3 (l_vPositionKey.x,FruitHeight(l_vPositionKey),l_vPositionKey.y);
		TableObject l_NewObject=null;
		
		if(p_bFruit){
			l_NewObject = Instantiate(m_FruitTemplates[p_Type]) as Fruit;
			l_NewObject.m_sTexturePath = m_sTexturePathFruit;
		}
		else{
			l_NewObject = Instantiate(m_BonusTemplates[p_Type]) as Bonus;
			l_NewObject.m_sTexturePath = m_sTexturePathBonus;
		}
		l_NewObject.transform.position = l_vPosition;												
		
		// Hit and Explode share a handler that moves the object to the stain list; Disappear frees
		// the cell and retires the object.
		l_NewObject.Hit +=new EventWithoutParams(Handle_HitOrExploded);
		l_NewObject.Explode +=new EventWithoutParams(Handle_HitOrExploded);
		l_NewObject.Disappear +=new EventWithoutParams(Handle_Disappeared);
		l_NewObject.Init();
		// Registered under its cell key so RandomPosition skips that cell until the object leaves.
		m_ThingsOnTable.Add(l_vPositionKey,l_NewObject);
		return l_NewObject;
	}	
	
}
