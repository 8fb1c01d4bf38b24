/*
 * Maps each room to the activities that take place in it and answers which room hosts a given
 * activity. The table is built once, in the private constructor of a lazily created single
 * instance, and is never changed afterwards.
 */
using System.Collections.Generic;

public class RoomManager
{
	private Dictionary<RoomType, List<RoomActivityType>> roomActivityDictionary;
	
	private RoomManager ()
	{
		roomActivityDictionary = CreateRoomActivityDictionary();
	}
	
	static RoomManager manager = null;

	public static RoomManager GetManager ()
	{
		if (manager == null) {
			manager = new RoomManager();
		}
		return manager;
	}
	
	/// <summary>
	/// Each activity appears in one list only, so the lookup result does not depend on dictionary
	/// order.
	/// </summary>
	private Dictionary<RoomType, List<RoomActivityType>> CreateRoomActivityDictionary()
	{
		Dictionary<RoomType, List<RoomActivityType>> roomActivityDictionary = new Dictionary<RoomType, List<RoomActivityType>>();
		List<RoomActivityType> bathRoomActivityList = new List<RoomActivityType>{RoomActivityType.Shampoo};
		List<RoomActivityType> foodRoomActivityList = new List<RoomActivityType>{RoomActivityType.Food, RoomActivityType.Icecream, RoomActivityType.Sandwich};
		List<RoomActivityType> mainRoomActivityList = new List<RoomActivityType>{RoomActivityType.Bed, RoomActivityType.Medicine, RoomActivityType.Radio, RoomActivityType.Feather};
		List<RoomActivityType> playRoomActivityList = new List<RoomActivityType>{RoomActivityType.Ball, RoomActivityType.BubbleBlower, RoomActivityType.Swing, RoomActivityType.MemoryCups, RoomActivityType.Mouse, RoomActivityType.Rope};
		roomActivityDictionary.Add (RoomType.Bathroom, bathRoomActivityList);
		roomActivityDictionary.Add (RoomType.Foodroom, foodRoomActivityList);
		roomActivityDictionary.Add (RoomType.Mainroom, mainRoomActivityList);
		roomActivityDictionary.Add (RoomType.Playroom, playRoomActivityList);
		return roomActivityDictionary;
	}
	
	/// <summary>
	/// Scans each room's list and returns the first room containing the activity, e.g. Medicine
	/// gives Mainroom and Icecream gives Foodroom; an activity in no list returns RoomType.None.
	/// </summary>
	public RoomType GetRoomForActivity(RoomActivityType activityType)
	{
		RoomType roomType = RoomType.None;
		foreach(KeyValuePair<RoomType, List<RoomActivityType>> roomActivityKV in roomActivityDictionary)
		{
			RoomType roomKeyType = roomActivityKV.Key;
			List<RoomActivityType> activityList = roomActivityKV.Value;
			if(activityList.Contains(activityType))
			{
				roomType = roomKeyType;
				break;
			}
		}
		return roomType;
	}
}
