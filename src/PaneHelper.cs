/*
 * Maps the pane-position enums of the Outlook, PowerPoint, Word and Excel hosts onto one
 * PaneOrientationType, with the overload chosen by argument type. Top and bottom docking give
 * Horizontal, left and right docking give Vertical, and the none value or anything not listed
 * gives None.
 */
using ObroVik.OL;
using ObroVik.WD;
using ObroVik.PP;
using ObroVik.XL;

namespace ObroVik.AddIns.ofSimpleNotes
{
    public static class PaneHelper
    {
        public static PaneOrientationType ConvertPositionToOrientation(ADXOlExplorerLayout position)
        {
            // Outlook explorer layouts: olTop and olBottom give Horizontal, olLeft and olRight
            // give Vertical, and olNone or any other value gives None.
            switch (position)
            {
                case ADXOlExplorerLayout.olBottom:
                    return PaneOrientationType.Horizontal;
                case ADXOlExplorerLayout.olTop:
                    return PaneOrientationType.Horizontal;
                case ADXOlExplorerLayout.olLeft:
                    return PaneOrientationType.Vertical;
                case ADXOlExplorerLayout.olRight:
                    return PaneOrientationType.Vertical;
                case ADXOlExplorerLayout.olNone:
                    return PaneOrientationType.None;
                default:
                    return PaneOrientationType.None;
            }
        }

        public static PaneOrientationType ConvertPositionToOrientation(ADXPowerPointTaskPanePosition position)
        {
            // For task panes only RightFull and Left are mapped to Vertical; any value not named
            // here falls to default and gives None.
            switch (position)
            {
                case ADXPowerPointTaskPanePosition.ppTaskPanePositionNone:
                    return PaneOrientationType.None;
                case ADXPowerPointTaskPanePosition.ppTaskPanePositionBottom:
                    return PaneOrientationType.Horizontal;
                case ADXPowerPointTaskPanePosition.ppTaskPanePositionTop:
                    return PaneOrientationType.Horizontal;
                case ADXPowerPointTaskPanePosition.ppTaskPanePositionRightFull:
                    return PaneOrientationType.Vertical;
                case ADXPowerPointTaskPanePosition.ppTaskPanePositionLeft:
                    return PaneOrientationType.Vertical;
                default:
                    return PaneOrientationType.None;
            }
        }

        public static PaneOrientationType ConvertPositionToOrientation(ADXWordTaskPanePosition position)
        {
            // Same mapping as the PowerPoint overload, written for the Word enum values.
            switch (position)
            {
                case ADXWordTaskPanePosition.wdTaskPanePositionNone:
                    return PaneOrientationType.None;
                case ADXWordTaskPanePosition.wdTaskPanePositionBottom:
                    return PaneOrientationType.Horizontal;
                case ADXWordTaskPanePosition.wdTaskPanePositionTop:
                    return PaneOrientationType.Horizontal;
                case ADXWordTaskPanePosition.wdTaskPanePositionRightFull:
                    return PaneOrientationType.Vertical;
                case ADXWordTaskPanePosition.wdTaskPanePositionLeft:
                    return PaneOrientationType.Vertical;
                default:
                    return PaneOrientationType.None;
            }
        }

        public static PaneOrientationType ConvertPositionToOrientation(ADXExcelTaskPanePosition position)
        {
            // Same mapping again for the Excel enum; unlisted values also give None through
            // default.
            switch (position)
            {
                case ADXExcelTaskPanePosition.xlTaskPanePositionNone:
                    return PaneOrientationType.None;
                case ADXExcelTaskPanePosition.xlTaskPanePositionBottom:
                    return PaneOrientationType.Horizontal;
                case ADXExcelTaskPanePosition.xlTaskPanePositionTop:
                    return PaneOrientationType.Horizontal;
                case ADXExcelTaskPanePosition.xlTaskPanePositionRightFull:
                    return PaneOrientationType.Vertical;
                case ADXExcelTaskPanePosition.xlTaskPanePositionLeft:
                    return PaneOrientationType.Vertical;
                default:
                    return PaneOrientationType.None;
            }
        }
    }
}
