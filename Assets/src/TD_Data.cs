/*
 * Declares enums shared across the game; none set explicit values, so each member's integer is its
 * position in declared order, starting at zero.
 */
using UnityEngine;

/// <summary>
/// Idle is 0, so a default-initialised field of this type reads Idle.
/// </summary>
public enum _GameState{
	Idle,
	Started,
	Ended
};

public enum _TargetMode{
	Hybrid,
	Air,
	Ground
};

public enum _TargetPriority{
	Nearest,
	Weakest,//lowest health
	Toughest,//highest health
	Random
};

public enum _TowerType{
	TurretTower,
	AOETower,
	DirectionalAOETower,
	SupportTower,
	ResourceTower,
	Mine,
	Block
};

public enum _CDTracking{
	Easy,
	Precise
};

public enum _AttackMethod{
	Range,
	Melee
};

public enum _TargetingA{
	AllAround,
	FrontalCone,
	Obstacle
};

/// <summary>
/// Continuous is 0, the default for an unset field; the two skippable modes come last.
/// </summary>
public enum _SpawnMode{
	Continuous,
	WaveCleared,
	RoundBased,
	SkippableContinuous,
	SkippableWaveCleared
};

public enum _ListState{
	Unassigned,
	Open,
	Close
};

public enum _TargetingArea{
	AllAround,
	DirectionalCone,
	StraightLine
};

public enum _TurretAni{
	Full,
	YAxis,
	None
};

public enum _AttackCreepType{
	Attack,
	Support
};

public enum _AttackMode{
	RunNGun,
	StopNAttack
};

public enum _ShootObjectType{
	Projectile,
	Missile,
	Beam,
	Effect
};

public enum _RotationMode{
	FullTurret,
	SeparatedBarrel
};
