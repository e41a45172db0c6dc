/// <summary>
/// Lists three transition phases, numbered 0 to 2. TransitionOn is 0, so it is the default value.
/// </summary>
public enum TransitionTypeEnum
{
	TransitionOn,
	DrawLogo,
	TransitionOff
}
