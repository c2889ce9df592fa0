/*
 * One settlement row: id, name and a float coefficient.
 */
using UnityEngine;

public class GoldSettlementInfo
{

	public int id{get;set;}
	public string name{get;set;}
	public float coefficient{get;set;}

}
