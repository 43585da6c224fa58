using System;

/// <summary>
/// 0 is a normal konchi, 1 to 8 are bonus items, above 100 are in-game items.
/// </summary>
public enum CellType
{
	NORMAL = 0,
	NOVA_ITEM = 101,
	BONUS_ITEM = 102,
	DESTROY_ITEM = 103,
}

/// <summary>
/// Above zero a match, zero the golden pair, below zero a miss.
/// </summary>
public enum CompareResult
{
	Miss = -1,
	Golden = 0,
	Head = 1,
	Body = 2,
	All = 3,
}

public enum BreakEggType
{
	TAP_EGG,
	BREAK_EGG_SOFT,
	BREAK_EGG_HARD,
	BREAK_EGG_STONE,
}

public enum AnimationListType
{
	Alpha,
	Fill,
}

public enum ListType
{
	None,
	DisableUpAndDown,
}

public enum ListDirection
{
	Horizontal,
	Vertical,
}

[Flags]
public enum SupportItemCode
{
	None = 0,
	Fan = 1,
	Hammer = 2,
	StopWatch = 4,
	Candy = 8,
	Bomber = 16,
}

/// <summary>
/// Kinds of timer tags; TagGenerator makes a unique tag of each kind.
/// </summary>
public enum Tag
{
	VICTORY_SCORE_END,
	SUPPORT_ITEM,
	CELL_BLINK,
	NOVA_END,
}
