/// <summary>
/// Numbered in tiers, as RandomGunUpgrade's ranges, the weapon prefab list and the gun buttons
/// assume: 0 the default gun, then two-tile 1 to 4, three-tile 5 to 7, four-tile 8 to 10,
/// five-tile 11 to 14, six-tile 15 to 18.
/// </summary>
public enum GunTypes
{
	defaultGun,
	largeFrontGun,
	longThinGun,
	cifteGr1,
	twoTileGun,
	tripleEqualAngle,
	tripleOneSide,
	tripleTwoOne,
	fourthreeOne,
	fourTileGun,
	fourTwoTwo,
	five2same3equal,
	five3same2same,
	five3fan2fan,
	five4fun1,
	sixThreeEqual,
	six4same2same,
	six5fan1,
	six4fan2fan
}
