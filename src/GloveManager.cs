/*
 * Loads the glove table once at startup into a list and looks gloves up by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class GloveManager : MonoBehaviour
{
	public const string GLOVE_CFG = "Cfg/glove";
	private static GloveManager _instance;
	
	public List<GloveCfgInfo> _gloveInfos = new List<GloveCfgInfo>();
	
	public static GloveManager instance {
		get
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// Only the first instance becomes the singleton and loads the table; later instances keep an
	/// empty list.
	/// </summary>
	void Awake() {
		if(_instance == null) {
			_instance = this;
			LoadGloveCfgs();
		}
	}
	
	private void LoadGloveCfgs( )
	{
		DataTable table = TableFileReader.ReadTableFileFromRes (GLOVE_CFG);
		for (int i = 0; i < table.rows.Count; i++) 
		{
			GloveCfgInfo gInfo = new GloveCfgInfo ();
			
			int index = 0;
			// Columns are read in order id, name, price, texture, so the file must keep that
			// order.
			gInfo.id = table.GetInt (i, index++);
			gInfo.name = table.GetString (i, index++);
			gInfo.price = table.GetInt (i, index++);
			gInfo.texture = table.GetString (i, index++);
			
	
			
			_gloveInfos.Add (gInfo);
		}
	}
	
	/// <summary>
	/// Linear scan returning the first match, or null for an unknown id.
	/// </summary>
	public GloveCfgInfo GetGloveInfo( int id)
	{
		for( int i = 0; i < _gloveInfos.Count; i++)
		{
			if( _gloveInfos[i].id == id)
			{
				return _gloveInfos[i];
			}
		}
		return null;
	}

}
