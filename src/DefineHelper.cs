/*
 * Shared enums for gun, melee weapon, power-up, accessory, gate and shop-tab kinds plus a load
 * flag; GunType and WeaponType count from 1, the rest from 0.
 */
using UnityEngine;

#region Enums

public enum GunType
{
	Handgun = 1,
	Rife,
	Special
}

public enum WeaponType
{
	Sword = 1,
	Blade,
	Glove
}

public enum PowerupType
{
	Bar,
	Boost,
	Skin
}

public enum AccessoryType
{
	Crystal,
	Slot,
	Skin
}

public enum GateItem
{
	CrystalBase,
	L9Planet,
	BlamaFort,
	AlienLair
}

public enum ShopItem
{
	Weapons = 0,
	Guns,
	Accessory,
	PowerUps,
	Bank
}

public enum DataState
{
	Unloaded,
	Loaded
}

#endregion
