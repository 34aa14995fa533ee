/*
 * Loads mission rows from a CSV text asset into a list of string-only Row records and answers
 * lookups over that list. Load must run before any lookup. Each Find_ method returns the first row
 * whose field equals the given string exactly, or null. Each FindAll_ method returns every match,
 * or an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionDatabase
{
	public class Row
	{
		public string id;
		public string star;
		public string type;
		public string type2;
		public string idbonus;
		public string bonus;
		public string maxprogress;
		public string nameicon;
	}

	private bool isLoaded = false;
	private List<Row> rowList = new List<Row>();

	public MissionDatabase() { }

	public bool IsLoaded()
	{
		return isLoaded;
	}

	public List<Row> GetRowList()
	{
		return rowList;
	}

	/// <summary>
	/// Clears earlier rows first, so reloading replaces rather than appends. Grid row 0 is skipped
	/// and the first eight columns of each later row are mapped in order. A row with fewer than
	/// eight cells throws IndexOutOfRangeException, and isLoaded is set only after every row is
	/// read.
	/// </summary>
	public void Load(TextAsset csv)
	{
		rowList.Clear();
		string[][] grid = CsvParser2.Parse(csv.text);
		for (int i = 1; i < grid.Length; i++)
		{
			Row row = new Row();
			row.id = grid[i][0];
			row.star = grid[i][1];
			row.type = grid[i][2];
			row.type2 = grid[i][3];
			row.idbonus = grid[i][4];
			row.bonus = grid[i][5];
			row.maxprogress = grid[i][6];
			row.nameicon = grid[i][7];
			rowList.Add(row);
		}
		isLoaded = true;
	}

	public int NumRows()
	{
		return rowList.Count;
	}

	/// <summary>
	/// Returns null for an index at or past the end. A negative index is not caught and makes the
	/// list indexer throw.
	/// </summary>
	public Row GetAt(int i)
	{
		if (rowList.Count <= i) return null;
		return rowList[i];
	}

	public Row Find_id(string find)
	{
		return rowList.Find(x => x.id == find);
	}

	public List<Row> FindAll_id(string find)
	{
		return rowList.FindAll(x => x.id == find);
	}
	public Row Find_star(string find)
	{
		return rowList.Find(x => x.star == find);
	}

	public List<Row> FindAll_star(string find)
	{
		return rowList.FindAll(x => x.star == find);
	}
	public Row Find_type(string find)
	{
		return rowList.Find(x => x.type == find);
	}

	public List<Row> FindAll_type(string find)
	{
		return rowList.FindAll(x => x.type == find);
	}
	public Row Find_type2(string find)
	{
		return rowList.Find(x => x.type2 == find);
	}

	public List<Row> FindAll_type2(string find)
	{
		return rowList.FindAll(x => x.type2 == find);
	}
	public Row Find_idbonus(string find)
	{
		return rowList.Find(x => x.idbonus == find);
	}

	public List<Row> FindAll_idbonus(string find)
	{
		return rowList.FindAll(x => x.idbonus == find);
	}
	public Row Find_bonus(string find)
	{
		return rowList.Find(x => x.bonus == find);
	}

	public List<Row> FindAll_bonus(string find)
	{
		return rowList.FindAll(x => x.bonus == find);
	}
	public Row Find_maxprogress(string find)
	{
		return rowList.Find(x => x.maxprogress == find);
	}

	public List<Row> FindAll_maxprogress(string find)
	{
		return rowList.FindAll(x => x.maxprogress == find);
	}
	public Row Find_nameicon(string find)
	{
		return rowList.Find(x => x.nameicon == find);
	}

	public List<Row> FindAll_nameicon(string find)
	{
		return rowList.FindAll(x => x.nameicon == find);
	}

}
