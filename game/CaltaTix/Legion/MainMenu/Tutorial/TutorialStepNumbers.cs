/*
 * Orders the tutorial steps from ACTION at 0 to OVER at 4, as writable static fields.
 */
namespace CaltaTix.Legion.MainMenu.Tutorial
{
    public static class TutorialStepNumbers
    {
        public static int ACTION = 0;
        public static int INVENORY = 1;
        public static int GO_TO_BATTLE = 2;
        public static int CASE_AND_INAPPS = 3;
        public static int OVER = 4;
    }
}
