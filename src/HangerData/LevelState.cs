/*
 * Holds static hangar state shared by the navigation, selection and launch scripts: which stage
 * the camera faces, and whether a camera move or launch is in progress.
 */
using UnityEngine;

namespace HangerData
{
    public static class LevelState
    {
        public static Stages currentStage;
        public static InfoType infoDisplay;

        /// <summary>
        /// Starts true so that input stays blocked until HangerNavigation's first UpdateView clears
        /// it.
        /// </summary>
        public static bool inStageTransition = true;

        public enum Stages
        {
            TUTORIAL,
            GRAVEYARD,
            FLEET,
            UNKNOWN
        };

        public enum InfoType
        {
            STAGE,
            OPPONENT
        };
    }
}
