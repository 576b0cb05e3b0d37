/*
 * Names of the short effect sounds for writing, decisions, the voice module and the settings menu.
 */
namespace BriraTro
{
	public enum Beeps
	{
		fx_writing_01,
		fx_writing_02,
		fx_writing_03,
		fx_writing_04,
		fx_writing_05,
		fx_decisionIn,
		fx_chosen,
		fx_preferences,
		fx_voiceModuleInitialize,
		fx_settingsMenu,
		fx_settingsToggleOn,
		fx_settingsToggleOff
	}
}
