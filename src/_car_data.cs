/*
 * Loads the stats of the selected car into static fields, so other scripts can read them without a
 * reference. The car number comes from PlayerPrefs "player".
 */
using UnityEngine;

public class _car_data : MonoBehaviour {
public static string	car_name;
public static float car_max_spd;
public static float	CarAcceleration;
public static float car_turn_spd;
public static int price;

	void Awake () {
	// GetInt returns 0 when the key is missing, so on the first run car 1 is stored as the default
	// selection.
	if(PlayerPrefs.GetInt("player") == 0)
	{
	PlayerPrefs.SetInt("player",1);
	}
		carnum(PlayerPrefs.GetInt("player"));
	}
	/// <summary>
	/// Maps car numbers 1 to 17 to a name, maximum speed, acceleration, turn speed and price. A
	/// number outside 1 to 17 matches no case and leaves the previous values unchanged. On a first
	/// call those are null and zeros. This method is public, so it can be called again to switch
	/// the active stats, for example while browsing cars.
	/// </summary>
	public void carnum(int num)
	{
	switch(num)
	{
	case 1:
	car_name = "Truck";
	car_max_spd = 2;
	CarAcceleration = 2;
	car_turn_spd = 2;
	// Car 1 is the default selection and costs 0.
	price = 0;
	break;
	case 2:
	car_name = "Bus";
	car_max_spd = 2;
	CarAcceleration = 3;
	car_turn_spd = 1;
	price = 200;
	break;
	case 3:
	car_name = "Cement Truck";
	car_max_spd = 2;
	CarAcceleration = 2;
	car_turn_spd = 2;
	price = 200;
	break;case 4:
	car_name = "Brick";
	car_max_spd = 2;
	CarAcceleration = 2;
	car_turn_spd = 2;
	price = 200;
	break;
	case 5:
	car_name = "Fish!";
	car_max_spd = 1;
	CarAcceleration = 1;
	car_turn_spd = 1;
	price = 200;
	break;
	case 6:
	car_name = "Pickup Truck";
	car_max_spd = 3;
	CarAcceleration = 3;
	car_turn_spd = 2;
	price = 500;
	break;
	case 7:
	car_name = "AE86 - WHITE";
	car_max_spd = 2;
	CarAcceleration = 2;
	car_turn_spd = 5;
	price = 500;
	break;
	case 8:
	car_name = "Locomotive";
	car_max_spd = 5;
	CarAcceleration = 2;
	car_turn_spd = 2;
	price = 500;
	break;
	case 9:
	car_name = "Minibus";
	car_max_spd = 3;
	CarAcceleration = 3;
	car_turn_spd = 4;
	price = 1000;
	break;
	case 10:
	car_name = "Fire Truck";
	car_max_spd = 4;
	CarAcceleration = 3;
	car_turn_spd = 3;
	price = 1000;
	break;
	case 11:
	car_name = "Limousine";
	car_max_spd = 4;
	CarAcceleration = 4;
	car_turn_spd = 2;
	price = 1000;
	break;
	case 12:
	car_name = "AE86 - BLACK";
	car_max_spd = 3;
	CarAcceleration = 3;
	car_turn_spd = 4;
	price = 1000;
	break;
	case 13:
	car_name = "N.T. taxi";
	car_max_spd = 3;
	CarAcceleration = 4;
	car_turn_spd = 3;
	price = 1000;
	break;
	case 14:
	car_name = "Urban taxi";
	car_max_spd = 3;
	CarAcceleration = 3;
	car_turn_spd = 4;
	price = 1000;
	break;
	case 15:
	car_name = "Lantau taxi";
	car_max_spd = 4;
	CarAcceleration = 3;
	car_turn_spd = 3;
	price = 1000;
	break;
	case 16:
	car_name = "GT500";
	car_max_spd = 4;
	CarAcceleration = 4;
	car_turn_spd = 4;
	price = 1500;
	break;
	case 17:
	car_name = "Cabriolet";
	car_max_spd = 5;
	CarAcceleration = 4;
	car_turn_spd = 2;
	price = 2500;
	break;
	}
	}
}
