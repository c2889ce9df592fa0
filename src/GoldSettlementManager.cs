/*
 * Loads the gold settlement table into a public list when the first instance wakes; there is no
 * lookup method, so callers read the list directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldSettlementManager : MonoBehaviour
{
	public const string GOLD_SETTLEMENT_CFG = "Cfg/GoldSettlement";
	private static GoldSettlementManager _instance;
	
	public List<GoldSettlementInfo> _goldSettlementInfoList = new List<GoldSettlementInfo>();

   
	
	public static GoldSettlementManager instance {
		get
		{
			return _instance;
		}
	}
	
	void Awake() {
		// Later instances neither replace the singleton nor load the table.
		if(_instance == null) {
			_instance = this;
			LoadGoldSettlementManagerCfgs();
		}
	}
	
	private void LoadGoldSettlementManagerCfgs( )
	{
		DataTable table = TableFileReader.ReadTableFileFromRes (GOLD_SETTLEMENT_CFG);
		for (int i = 0; i < table.rows.Count; i++) 
		{
			GoldSettlementInfo gInfo = new GoldSettlementInfo ();
			
			int index = 0;
			// Columns are read as id, name, coefficient, in that order.
			gInfo.id = table.GetInt (i, index++);
			gInfo.name = table.GetString (i, index++);
			gInfo.coefficient = table.GetFloat (i, index++);
		
			
			_goldSettlementInfoList.Add (gInfo);
		}
       
        
	}
	

}
