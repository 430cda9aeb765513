/*
 * Three-state summary of flagged selections: none, some or all.
 */
namespace PRINOLOR.xAP.Applications.Viewer
{
	internal enum SELECTIONS_FLAGGED
	{
		NONE_FLAGGED = 0,
		SOME_FLAGGED,
		ALL_FLAGGED
	}
}
