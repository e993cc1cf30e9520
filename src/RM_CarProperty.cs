/*
 * Static lookups that join config tables and the player's car list by car id. Config lookups
 * return null when no row matches. getCarData gives a car the player does not own as a new level-0
 * record with no owner, and getNewCar appends an owned car at level 1.
 */
using UnityEngine;

public class RM_CarProperty : MonoBehaviour {

	public static RM_Config.Car getConfigCar(byte carId)
	{
		for(int i = 0; i < RM_Config.cars.Length; i++)
		{
			if(RM_Config.cars[i].id == carId)
			{
				return RM_Config.cars[i];
			}
		}
		return null;
	}
	
	public static RM_Config.CarLevelUp getConfigCarLevelUp(byte carId, byte carLevel)
	{
		for(int i = 0; i < RM_Config.carLevelUps.Length; i++)
		{
			if(RM_Config.carLevelUps[i].carId == carId && RM_Config.carLevelUps[i].level == carLevel)
			{
				return RM_Config.carLevelUps[i];
			}
		}
		return null;
	}
	
	public static RM_GlobalData.Car getCarData(byte carId)
	{
		for(int i = 0; i < RM_GlobalData.myCars.Length; i++)
		{
			if(RM_GlobalData.myCars[i].carId == carId)
			{
				return RM_GlobalData.myCars[i];
			}
		}
		// This default record is not added to RM_GlobalData.myCars, so a level of 0 marks the car
		// as locked.
		RM_GlobalData.Car myCar = new RM_GlobalData.Car();
		myCar.carId = carId;
		myCar.carLevel = 0;
		myCar.ownerId = 0;
		return myCar;
	} 
	
	public static void getNewCar(byte carId)
	{
		// Grows the array by one and fills the new last slot, so myCars.Length counts the owned
		// cars.
		System.Array.Resize<RM_GlobalData.Car>(ref RM_GlobalData.myCars, RM_GlobalData.myCars.Length+1);
		
		RM_GlobalData.myCars[RM_GlobalData.myCars.Length - 1] = new RM_GlobalData.Car();
		RM_GlobalData.myCars[RM_GlobalData.myCars.Length - 1].carId = carId;
		RM_GlobalData.myCars[RM_GlobalData.myCars.Length - 1].carLevel = 1;
		RM_GlobalData.myCars[RM_GlobalData.myCars.Length - 1].ownerId = 0;
	}
}
