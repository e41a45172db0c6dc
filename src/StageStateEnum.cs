/// <summary>
/// Names nineteen stage steps, from EnteringStage to LeavingStage. They are numbered 0 to 18 in the
/// order declared, so EnteringStage is the default value.
/// </summary>
public enum StageStateEnum
{
	EnteringStage,
	DisplayConversation,
	CreateConversationList,
	SelectConversation,
	WaitingForConversationInput,
	ExecutingPreLineCommands,
	CreateDialogOverlay,
	DisplayDialogOverlay,
	ExecutingDialogLineCommands,
	WaitingForAnswerInput,
	ExecutingResponseCommands,
	ExecutingPostLineCommands,
	AdvancingDialogue,
	WaitingForMouseInput,
	WaitingForInventoryScreen,
	WaitingForUseMouseInput,
	InitializingOnExitCommands,
	ExecutingOnExitCommands,
	LeavingStage
}
