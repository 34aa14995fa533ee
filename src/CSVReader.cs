/*
 * Turns ten CSV text assets into static arrays of typed records when the component wakes. Each
 * asset's text is first split into a string grid indexed as [column, row]. Each Get method then
 * walks that grid from row 1 onward and parses fixed column positions into a constructor call. The
 * grids are instance fields that the Get methods read, so they must be filled before any Get
 * method runs. The typed arrays are static and stay null until Awake has assigned them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class CSVReader : MonoBehaviour
{
    //dataloadbound
    public TextAsset csvDataMission;
    /// <summary>
    /// Source assets, one per table; each one's text must hold a header line followed by one record
    /// per line.
    /// </summary>
    public TextAsset csvDataItems;
    public TextAsset csvDataSpawn;
    public TextAsset csvDataStage;
    public TextAsset csvDataStatHero;
    public TextAsset csvDataStatEnemies;
    public TextAsset csvDataAttributeHeroes;
    public TextAsset csvDataQualityAttribute;
    public TextAsset csvDataInfoItemAwaken;
    public TextAsset csvDataSkin;


    //getdata
    public string[,] gridDataMission;
    /// <summary>
    /// Raw cells from SplitCsvGrid, indexed [column, row]; each grid is one column and one row
    /// larger than its text, and those extra cells stay null.
    /// </summary>
    public string[,] gridDataItems;
    public string[,] gridDataSpawn;
    public string[,] gridDataStage;
    public string[,] gridDataStatHero;
    public string[,] gridDataStatEnemies;
    public string[,] gridDataAttributeHeroes;
    public string[,] gridDataQualityAttribute;
    public string[,] gridDataInfoItemAwaken;
    public string[,] gridDataSkin;

    //className
    public static DataMission[] dataMission;
    /// <summary>
    /// Parsed tables shared through static fields, so every instance of this component overwrites
    /// the same arrays when it wakes.
    /// </summary>
    public static Items[] dataItems;
    public static SpawnEnemiesData[] dataSpawns;
    public static StageData[] dataStage;
    public static StatHeroes[] dataStatHr;
    public static StatEnemies[] dataStatEnemies;
    public static AttributeHeroes[] dataAttributeHeroes;
    public static QualityAttributeHeroes[] dataQualityAttribute;
    public static InfoItemAwaken[] dataInfoItemAwaken;
    public static SkinData[] dataSkin;

    /// <summary>
    /// Grids are built before any parsing, because every Get method reads a grid field and would
    /// hit a null grid otherwise.
    /// </summary>
    public void Awake()
    {
        // If any cell fails to parse, the exception ends Awake here or in a later line, and every
        // static array after the failing one keeps its previous value (null on first load).
        LoadDataGame();
        dataMission = GetDataMission();
        dataItems = GetDataItems();
        dataSpawns = GetDataSpawns();
        dataStage = GetDataStage();
        dataStatHr = GetDataStatHero();
        dataStatEnemies = GetDataStatEnemies();
        dataAttributeHeroes = GetDataAttributeHeroes();
        dataQualityAttribute = GetDataQualityAttribute();
        dataInfoItemAwaken = GetDataInfoItemAwaken();
        dataSkin = GetDataSkin();
    }
    /// <summary>
    /// Reads each asset's text once; the Get methods depend on every grid assigned here.
    /// </summary>
    void LoadDataGame()
    {

        gridDataMission = SplitCsvGrid(csvDataMission.text);
        gridDataItems = SplitCsvGrid(csvDataItems.text);
        gridDataSpawn = SplitCsvGrid(csvDataSpawn.text);
        gridDataStage = SplitCsvGrid(csvDataStage.text);
        gridDataStatHero = SplitCsvGrid(csvDataStatHero.text);
        gridDataStatEnemies = SplitCsvGrid(csvDataStatEnemies.text);
        gridDataAttributeHeroes = SplitCsvGrid(csvDataAttributeHeroes.text);
        gridDataQualityAttribute = SplitCsvGrid(csvDataQualityAttribute.text);
        gridDataInfoItemAwaken = SplitCsvGrid(csvDataInfoItemAwaken.text);
        gridDataSkin = SplitCsvGrid(csvDataSkin.text);
    }

    /// <summary>
    /// Builds one record per data row, taking columns 0–6 as integers and column 7 as raw text.
    /// </summary>
    public DataMission[] GetDataMission()
    {
        List<DataMission> datadList = new List<DataMission>();

        for (int i = 1; i < gridDataMission.GetUpperBound(1); i++)
        {
            // Rows with an empty first cell are skipped, which drops blank lines such as the one
            // after a trailing newline; any other short row reaches int.Parse with a null cell and
            // throws.
            if (gridDataMission[0, i] != null && gridDataMission[0, i] != string.Empty)
            {

                // int.Parse uses the current culture, while the float columns elsewhere use
                // InvariantCulture so that '.' is the decimal separator on every device.
                DataMission data = new DataMission(int.Parse(gridDataMission[0, i]), int.Parse(gridDataMission[1, i]), int.Parse(gridDataMission[2, i])
                    , int.Parse(gridDataMission[3, i]), int.Parse(gridDataMission[4, i]), int.Parse(gridDataMission[5, i]),
                    int.Parse(gridDataMission[6, i]), gridDataMission[7, i]);
                datadList.Add(data);
            }
        }

        return datadList.ToArray();
    }
    /// <summary>
    /// Item rows need 30 columns (0–29); numeric and text columns alternate, so moving a column in
    /// the CSV requires changing this call in step.
    /// </summary>
    public Items[] GetDataItems()
    {
        List<Items> _Items = new List<Items>();

        for (int i = 1; i < gridDataItems.GetUpperBound(1); i++)
        {
            if (gridDataItems[0, i] != null && gridDataItems[0, i] != string.Empty)
            {

                // Columns 7, 8, 12 and 13 are floats; 4, 15–22, 24, 25, 27 and 28 are passed as
                // strings; all remaining columns are integers.
                Items data = new Items(int.Parse(gridDataItems[0, i]), int.Parse(gridDataItems[1, i]), int.Parse(gridDataItems[2, i])
                    , int.Parse(gridDataItems[3, i]), gridDataItems[4, i], int.Parse(gridDataItems[5, i]),
                   int.Parse(gridDataItems[6, i]), float.Parse(gridDataItems[7, i], CultureInfo.InvariantCulture), float.Parse(gridDataItems[8, i], CultureInfo.InvariantCulture),
                   int.Parse(gridDataItems[9, i]), int.Parse(gridDataItems[10, i]), int.Parse(gridDataItems[11, i]),
                   float.Parse(gridDataItems[12, i], CultureInfo.InvariantCulture), float.Parse(gridDataItems[13, i], CultureInfo.InvariantCulture), int.Parse(gridDataItems[14, i]),
                   gridDataItems[15, i], gridDataItems[16, i], gridDataItems[17, i], gridDataItems[18, i],
                   gridDataItems[19, i], gridDataItems[20, i], gridDataItems[21, i], gridDataItems[22, i],
                   int.Parse(gridDataItems[23, i]), gridDataItems[24, i], gridDataItems[25, i], int.Parse(gridDataItems[26, i]), gridDataItems[27, i], gridDataItems[28, i],
                   int.Parse(gridDataItems[29, i]));
                _Items.Add(data);

            }
        }

        return _Items.ToArray();
    }

    /// <summary>
    /// Spawn rows need 18 columns: 0–12 and 14 are integers, and 13 and 15–17 stay strings.
    /// </summary>
    public SpawnEnemiesData[] GetDataSpawns()
    {
        List<SpawnEnemiesData> _SpawnEnemiesData = new List<SpawnEnemiesData>();
        for (int i = 1; i < gridDataSpawn.GetUpperBound(1); i++)
        {
            if (gridDataSpawn[0, i] != null && gridDataSpawn[0, i] != string.Empty)
            {
                SpawnEnemiesData data = new SpawnEnemiesData(int.Parse(gridDataSpawn[0, i]), int.Parse(gridDataSpawn[1, i]), int.Parse(gridDataSpawn[2, i]), int.Parse(gridDataSpawn[3, i]),
                    int.Parse(gridDataSpawn[4, i]), int.Parse(gridDataSpawn[5, i]), int.Parse(gridDataSpawn[6, i]), int.Parse(gridDataSpawn[7, i]),
                    int.Parse(gridDataSpawn[8, i]), int.Parse(gridDataSpawn[9, i]), int.Parse(gridDataSpawn[10, i]), int.Parse(gridDataSpawn[11, i]),
                    int.Parse(gridDataSpawn[12, i]), gridDataSpawn[13, i], int.Parse(gridDataSpawn[14, i]), gridDataSpawn[15, i], gridDataSpawn[16, i], gridDataSpawn[17, i]);
                _SpawnEnemiesData.Add(data);
            }
        }
        return _SpawnEnemiesData.ToArray();
    }
    /// <summary>
    /// Stage rows use only columns 0–4, all integers; any extra columns are ignored.
    /// </summary>
    public StageData[] GetDataStage()
    {
        List<StageData> _StageData = new List<StageData>();
        for (int i = 1; i < gridDataStage.GetUpperBound(1); i++)
        {
            if (gridDataStage[0, i] != null && gridDataStage[0, i] != string.Empty)
            {
                StageData data = new StageData(int.Parse(gridDataStage[0, i]), int.Parse(gridDataStage[1, i]), int.Parse(gridDataStage[2, i]), int.Parse(gridDataStage[3, i]), int.Parse(gridDataStage[4, i]));
                _StageData.Add(data);
            }
        }
        return _StageData.ToArray();
    }
    /// <summary>
    /// Hero stat rows need 22 columns: an integer pair in 0–1, followed by twenty invariant-culture
    /// floats in 2–21.
    /// </summary>
    public StatHeroes[] GetDataStatHero()
    {
        List<StatHeroes> _StatHeroes = new List<StatHeroes>();
        for (int i = 1; i < gridDataStatHero.GetUpperBound(1); i++)
        {
            if (gridDataStatHero[0, i] != null && gridDataStatHero[0, i] != string.Empty)
            {
                StatHeroes data = new StatHeroes(int.Parse(gridDataStatHero[0, i]), int.Parse(gridDataStatHero[1, i]),
                    float.Parse(gridDataStatHero[2, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[3, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[4, i], CultureInfo.InvariantCulture),
                    float.Parse(gridDataStatHero[5, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[6, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[7, i], CultureInfo.InvariantCulture),
                    float.Parse(gridDataStatHero[8, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[9, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[10, i], CultureInfo.InvariantCulture),
                    float.Parse(gridDataStatHero[11, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[12, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[13, i], CultureInfo.InvariantCulture),
                    float.Parse(gridDataStatHero[14, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[15, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[16, i], CultureInfo.InvariantCulture),
                    float.Parse(gridDataStatHero[17, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[18, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[19, i], CultureInfo.InvariantCulture),
                    float.Parse(gridDataStatHero[20, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatHero[21, i], CultureInfo.InvariantCulture));
                _StatHeroes.Add(data);
            }
        }
        return _StatHeroes.ToArray();
    }
    /// <summary>
    /// Enemy stat rows need 24 columns: integers in 0, 1 and 3, a string in 2, and floats in 4–23.
    /// </summary>
    public StatEnemies[] GetDataStatEnemies()
    {
        List<StatEnemies> _StatEnemies = new List<StatEnemies>();
        for (int i = 1; i < gridDataStatEnemies.GetUpperBound(1); i++)
        {
            if (gridDataStatEnemies[0, i] != null && gridDataStatEnemies[0, i] != string.Empty)
            {
                StatEnemies data = new StatEnemies(int.Parse(gridDataStatEnemies[0, i]), int.Parse(gridDataStatEnemies[1, i]), gridDataStatEnemies[2, i],
                          int.Parse(gridDataStatEnemies[3, i]), float.Parse(gridDataStatEnemies[4, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[5, i], CultureInfo.InvariantCulture),
                          float.Parse(gridDataStatEnemies[6, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[7, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[8, i], CultureInfo.InvariantCulture),
                          float.Parse(gridDataStatEnemies[9, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[10, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[11, i], CultureInfo.InvariantCulture),
                          float.Parse(gridDataStatEnemies[12, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[13, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[14, i], CultureInfo.InvariantCulture),
                          float.Parse(gridDataStatEnemies[15, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[16, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[17, i], CultureInfo.InvariantCulture),
                          float.Parse(gridDataStatEnemies[18, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[19, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[20, i], CultureInfo.InvariantCulture),
                          float.Parse(gridDataStatEnemies[21, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[22, i], CultureInfo.InvariantCulture), float.Parse(gridDataStatEnemies[23, i], CultureInfo.InvariantCulture));
                _StatEnemies.Add(data);
            }
        }
        return _StatEnemies.ToArray();
    }
    /// <summary>
    /// Attribute rows need 16 columns: an integer key in column 0 and floats in 1–15.
    /// </summary>
    public AttributeHeroes[] GetDataAttributeHeroes()
    {
        List<AttributeHeroes> _AttributeHeroes = new List<AttributeHeroes>();
        for (int i = 1; i < gridDataAttributeHeroes.GetUpperBound(1); i++)
        {
            if (gridDataAttributeHeroes[0, i] != null && gridDataAttributeHeroes[0, i] != string.Empty)
            {
                AttributeHeroes data = new AttributeHeroes(int.Parse(gridDataAttributeHeroes[0, i]), float.Parse(gridDataAttributeHeroes[1, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[2, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[3, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[4, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[5, i], CultureInfo.InvariantCulture),
                    float.Parse(gridDataAttributeHeroes[6, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[7, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[8, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[9, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[10, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[11, i], CultureInfo.InvariantCulture),
                    float.Parse(gridDataAttributeHeroes[12, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[13, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[14, i], CultureInfo.InvariantCulture), float.Parse(gridDataAttributeHeroes[15, i], CultureInfo.InvariantCulture));
                _AttributeHeroes.Add(data);
            }
        }
        return _AttributeHeroes.ToArray();
    }
    /// <summary>
    /// Quality rows need 10 columns: integers in 0–2 and floats in 3–9.
    /// </summary>
    public QualityAttributeHeroes[] GetDataQualityAttribute()
    {
        List<QualityAttributeHeroes> _QualityAttributeHeroes = new List<QualityAttributeHeroes>();
        for (int i = 1; i < gridDataQualityAttribute.GetUpperBound(1); i++)
        {
            if (gridDataQualityAttribute[0, i] != null && gridDataQualityAttribute[0, i] != string.Empty)
            {
                QualityAttributeHeroes data = new QualityAttributeHeroes(int.Parse(gridDataQualityAttribute[0, i]), int.Parse(gridDataQualityAttribute[1, i]), int.Parse(gridDataQualityAttribute[2, i]),
                    float.Parse(gridDataQualityAttribute[3, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[4, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[5, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[6, i], CultureInfo.InvariantCulture),
                    float.Parse(gridDataQualityAttribute[7, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[8, i], CultureInfo.InvariantCulture), float.Parse(gridDataQualityAttribute[9, i], CultureInfo.InvariantCulture));
                _QualityAttributeHeroes.Add(data);
            }
        }
        return _QualityAttributeHeroes.ToArray();
    }

    /// <summary>
    /// Awaken rows take six integer columns, 0–5.
    /// </summary>
    public InfoItemAwaken[] GetDataInfoItemAwaken()
    {
        List<InfoItemAwaken> _infoItemAwaken = new List<InfoItemAwaken>();
        for (int i = 1; i < gridDataInfoItemAwaken.GetUpperBound(1); i++)
        {
            if (gridDataInfoItemAwaken[0, i] != null && gridDataInfoItemAwaken[0, i] != string.Empty)
            {
                InfoItemAwaken data = new InfoItemAwaken(int.Parse(gridDataInfoItemAwaken[0, i]), int.Parse(gridDataInfoItemAwaken[1, i]), int.Parse(gridDataInfoItemAwaken[2, i]),
                    int.Parse(gridDataInfoItemAwaken[3, i]), int.Parse(gridDataInfoItemAwaken[4, i]), int.Parse(gridDataInfoItemAwaken[5, i]));
                _infoItemAwaken.Add(data);
            }
        }
        return _infoItemAwaken.ToArray();
    }

    /// <summary>
    /// Skin rows take four integer columns, 0–3.
    /// </summary>
    public SkinData[] GetDataSkin()
    {
        List<SkinData> _skinDatas = new List<SkinData>();
        for (int i = 1; i < gridDataSkin.GetUpperBound(1); i++)
        {
            if (gridDataSkin[0, i] != null && gridDataSkin[0, i] != string.Empty)
            {
                SkinData data = new SkinData(int.Parse(gridDataSkin[0, i]), int.Parse(gridDataSkin[1, i]), int.Parse(gridDataSkin[2, i]),
                    int.Parse(gridDataSkin[3, i]));
                _skinDatas.Add(data);
            }
        }
        return _skinDatas.ToArray();
    }






    /// <summary>
    /// Returns the position of every cell whose text equals data exactly, including cells in the
    /// header row, in row-major order.
    /// </summary>
    public static List<int[,]> GetIndexData(string data, string[,] grid)
    {
        List<int[,]> listIndex = new List<int[,]>();

        // Both bounds stop before the padding column and row that SplitCsvGrid adds, so only cells
        // that came from the text are compared.
        for (int i = 0; i < grid.GetUpperBound(1); i++)
        {
            for (int j = 0; j < grid.GetUpperBound(0); j++)
            {
                if (grid[j, i] == data)
                {
                    // Each hit is a 1×2 array holding the column in [0,0] and the row in [0,1],
                    // which matches the grid's [column, row] indexing.
                    int[,] index = new int[1, 2];
                    index[0, 0] = j;
                    index[0, 1] = i;
                    listIndex.Add(index);
                }
            }
        }

        return listIndex;
    }
    /// <summary>
    /// Logs the whole grid as a single message, with one text line per row and a '|' after every
    /// cell.
    /// </summary>
    public static void DebugOutputGrid(string[,] grid)
    {
        string textOutput = "";

        for (int i = 0; i < grid.GetUpperBound(1); i++)
        {
            for (int j = 0; j < grid.GetUpperBound(0); j++)
            {
                // Null cells (short rows) add nothing, so a missing cell shows up as an empty slot
                // between two bars.
                textOutput += grid[j, i];
                textOutput += "|";
            }
            textOutput += "\n";
        }

        Debug.Log(textOutput);
    }
    /// <summary>
    /// Turns CSV text into a [column, row] grid in two passes: the first finds the widest row and
    /// the second fills the cells.
    /// </summary>
    public static string[,] SplitCsvGrid(string csvText)
    {
        // Lines are split on '\n' before fields are parsed, so each text line becomes exactly one
        // grid row; a trailing newline leaves a final empty line.
        string[] lines = csvText.Split("\n"[0]);
        int width = 0;
        // Width is the largest field count on any line; shorter rows leave null cells on their
        // right.
        for (int i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);
            width = Mathf.Max(width, row.Length);
        }
        // Example: "id,name\n1,x\n" splits into 3 lines of at most 2 fields, giving a 3×4 grid
        // whose last column and last row stay null.
        string[,] mission = new string[width + 1, lines.Length + 1];
        for (int y = 0; y < lines.Length; y++)
        {
            string[] row = SplitCsvLine(lines[y]);
            for (int x = 0; x < row.Length; x++)
            {
                mission[x, y] = row[x];
                // Quoted fields arrive with their inner quotes still doubled, so "a ""b""" is
                // stored as a "b".
                mission[x, y] = mission[x, y].Replace("\"\"", "\"");
            }

        }
        return mission;
    }
    /// <summary>
    /// Returns the fields of one line in order, taking the named capture x as group 1 because
    /// ExplicitCapture leaves no other numbered groups.
    /// </summary>
    public static string[] SplitCsvLine(string line)
    {
        // Each match is one field followed by an optional comma. A zero-width lookahead before a
        // comma, CR or LF yields an empty field, so "a,,b" gives "a", "" and "b". A quoted
        // alternative keeps commas and doubled quotes inside the field. A trailing '\r' can add an
        // extra empty last field.
        return (from Match m in Regex.Matches(line,
        @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
        RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }
}
