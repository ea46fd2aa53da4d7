/*
 * Loads level text assets from Resources and parses them into shared game state. LoadLevelData is
 * the entry point. It first reads the "leveldatashoot" file, which sets the bullet counts, game
 * type, target quantity and addType in Commondata and picks G.rows. It then reads the "leveldata"
 * grid, whose array size depends on that G.rows. Each loader reuses the data field, cleans lines
 * by collapsing runs of spaces and splits them on single spaces. loadLevelTarget and
 * getLevelTypeList read files on their own and leave the level list untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Levels : Singleton<Levels> 
{
	/// <summary>
	/// Overwritten by every loader, so it holds whichever text asset was loaded last.
	/// </summary>
	public TextAsset data;
	private List<LevelData> _levels;
	public int current{ set; get;}

	/// <summary>
	/// Zero until LoadLevelData has created the list.
	/// </summary>
	public int Count
	{
		get
		{
			if( _levels == null)
				return 0;
			return _levels.Count;
		}
	}
    // Use this for initialization
    void Start () {
		
		// Keeps this object alive across scene loads, so the loaded levels stay available.
		DontDestroyOnLoad(this);
	}
	
	public LevelData GetLevel( int number )
	{
		// Returns null both before any load and for an index past the end, e.g. number 1 when only
		// one level was loaded.
		if( _levels == null || number >= _levels.Count )
			return null;
		
		return _levels[number];
	}
	//泡泡大师关卡加载
	public void LoadLevelData(int number)
	{
		// Each call starts a fresh list. The shoot file must be read before the grid because it
		// sets G.rows, which sizes the grid array in LoadLevel.
		_levels = new List<LevelData>();
		_levels.Clear ();
		//读取射击数据
		LoadShootBull(number);
		//读取泡泡数据
		LoadLevel(number);
		
	}


	public void LoadLevel(int number)
	{
		// The resource name is the number appended to "leveldata", e.g. 3 gives "leveldata3"; a
		// missing asset leaves the level list empty.
		string levelData = "leveldata"+ number;
		data = Resources.Load( levelData, typeof( TextAsset ) ) as TextAsset;
		
		if( data == null )
			return;
		
		using( FastStringReader reader = new FastStringReader( data.text ) )
		{
			bool eof = false;
			
			while( !eof )
			{
				LevelData level = new LevelData();
				
				// Every cell starts as "-", so cells that a short line does not reach keep that
				// value.
				level.data = new string[ G.rows, G.cols ];
				
				for( int i = 0; i < G.rows; ++i )
				{
					for( int j = 0; j < G.cols; ++j )
					{
						level.data[ i, j ] = "-";
					}
				}
				
				//读取关卡数据
				bool bReadData = true;
				int nCount = 0;
				// Reads one text line per grid row, starting at row 0, until the reader returns
				// null.
				while( bReadData )
				{
					string line = reader.ReadLine();
					
					if( line == null )
					{
						bReadData = false;
						// With three data lines, nCount is 3 when null arrives, so G.rowsInData
						// becomes 2, the index of the last row read.
						G.rowsInData = nCount -1 ;//实际有数据的行数
					}
					else
					{
						// Replacing longer runs first collapses gaps of spaces into one, e.g. four
						// spaces become one at the four-space step, so Split(' ') gives one token
						// per cell.
						line = line.Trim().Replace("       ", " ");
						line = line.Trim().Replace("      ", " ");
						line = line.Trim().Replace("     ", " ");
						line = line.Trim().Replace("    ", " ");
						line = line.Trim().Replace("   ", " ");
						line = line.Trim().Replace("  ", " ");
						
						string[] values = line.Split(' ');
						for( int i = 0; i < values.Length; ++i )
							level.data[nCount, i] = values[i].ToString();
					}
					nCount++;
				}
				
				//关卡结束，添加到list中
				if (eof == false)
				{
					// The grid is added once the inner loop has read to the end of the text.
					_levels.Add( level );
					
					string line = reader.ReadLine();
					
					if (line == null)
						eof = true;// 执行到这里数据都读完了，关卡全部生成，退出
				}
				
			}//end while
		}
		
	}//LoadLevel


	//读取炮弹数量、关卡目标类型、目标数量，关卡新增类型
	public void LoadShootBull(int number) 
	{
		string levelData = "leveldatashoot" + number;

		data = Resources.Load (levelData, typeof(TextAsset)) as TextAsset;

		if (data == null) {
			return;	
		}

		using(FastStringReader reader = new FastStringReader(data.text))
		{
			bool eof = false;
			while (!eof) 
			{
				//炮弹数量
				string line1 = reader.ReadLine();

				line1 = line1.Trim().Replace("       ", " ");
				line1 = line1.Trim().Replace("      ", " ");
				line1 = line1.Trim().Replace("     ", " ");
				line1 = line1.Trim().Replace("    ", " ");
				line1 = line1.Trim().Replace("   ", " ");
				line1 = line1.Trim().Replace("  ", " ");
				// Split from the cleaned line, as lines 2 to 4 are, so leading or repeated spaces are allowed.
				string[] values1 = line1.Split (' ');
				if (line1 != null) 
				{
					// Maximum and current bullets start at the same value.
					Commondata.max_bull_number = int.Parse (values1 [0].ToString ());
					Commondata.current_bull_number = int.Parse (values1 [0].ToString ());
				}

				//游戏种类
				string line2 = reader.ReadLine();

				line2 = line2.Trim().Replace("       ", " ");
				line2 = line2.Trim().Replace("      ", " ");
				line2 = line2.Trim().Replace("     ", " ");
				line2 = line2.Trim().Replace("    ", " ");
				line2 = line2.Trim().Replace("   ", " ");
				line2 = line2.Trim().Replace("  ", " ");

				values1 = line2.Split (' ');

				if (line2 != null) 
				{
					Commondata.current_game_type = int.Parse (values1 [1].ToString ());
					// Types 4 and 7 use an 11-row grid and every other type uses 250 rows;
					// LoadLevel sizes its array from this value.
					if(Commondata.current_game_type == 4 || Commondata.current_game_type == 7)
					{
						G.rows = 11;
					}
					else
					{
						G.rows = 250;
					}
				}

				//关卡目标数量
				string line3 = reader.ReadLine();

				line3 = line3.Trim().Replace("       ", " ");
				line3 = line3.Trim().Replace("      ", " ");
				line3 = line3.Trim().Replace("     ", " ");
				line3 = line3.Trim().Replace("    ", " ");
				line3 = line3.Trim().Replace("   ", " ");
				line3 = line3.Trim().Replace("  ", " ");

				values1 = line3.Split (' ');

				if (line3 != null) 
				{
					Commondata.current_target_quliity = int.Parse (values1 [1].ToString ());
				}

				//关卡新增类型
				string line4 = reader.ReadLine();

				// Without a fourth line, addType defaults to 0.
				if (line4 == null) {
					Commondata.current_game_addType = 0;
					eof = true;
					break;
				}

				line4 = line4.Trim().Replace("       ", " ");
				line4 = line4.Trim().Replace("      ", " ");
				line4 = line4.Trim().Replace("     ", " ");
				line4 = line4.Trim().Replace("    ", " ");
				line4 = line4.Trim().Replace("   ", " ");
				line4 = line4.Trim().Replace("  ", " ");
				values1 = line4.Split (' ');

				if (line4 != null)
				{
					Commondata.current_game_addType = int.Parse (values1 [1].ToString ());
				}


				// The loop body runs once; this ends it after the fourth line.
				if (!eof) {
					eof = true;
				}
			}
		}
	}

	//读取关卡游戏种类
	public int loadLevelTarget(int nu) 
	{
		int gameType = 0;

		string levelData = "leveldatashoot" + nu;

		data = Resources.Load (levelData, typeof(TextAsset)) as TextAsset;

		if (data == null) {
			return gameType;	
		}

		using(FastStringReader reader = new FastStringReader(data.text))
		{
			bool eof = false;
			while (!eof) 
			{
				//游戏种类
				string line2 = reader.ReadLine();
				line2 = reader.ReadLine();

				line2 = line2.Trim().Replace("       ", " ");
				line2 = line2.Trim().Replace("      ", " ");
				line2 = line2.Trim().Replace("     ", " ");
				line2 = line2.Trim().Replace("    ", " ");
				line2 = line2.Trim().Replace("   ", " ");
				line2 = line2.Trim().Replace("  ", " ");

				string[] values1 = line2.Split (' ');

				if (line2 != null) 
				{
					gameType = int.Parse (values1 [1]);

					eof = true;
				}
			}
		}

		return gameType;
	}


	public List<string> getLevelTypeList()
	{
		List<string> typeList = new List<string>();

		// Each line of the "LevelType" asset becomes one unparsed entry; a missing asset yields an
		// empty list.
		string levelData = "LevelType"; 
		data = Resources.Load( levelData, typeof( TextAsset ) ) as TextAsset;

		if( data == null )
			return typeList;

		using( FastStringReader reader = new FastStringReader( data.text ) )
		{
			bool eof = false;

			while( !eof )
			{
		
		//读取关卡数据
				string line = reader.ReadLine();
				if (line != null) 
				{
					typeList.Add (line);
				} 
				else {
					eof = true;
				}
			}
		}

		return typeList;
	}
}
