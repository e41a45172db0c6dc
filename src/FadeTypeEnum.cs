/// <summary>
/// Lists the two fade directions. In is 0, so it is the default value.
/// </summary>
internal enum FadeTypeEnum
{
	In,
	Out
}
