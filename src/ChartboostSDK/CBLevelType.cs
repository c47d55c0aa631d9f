using System;

namespace ChartboostSDK
{
    /**
     * Used to signal what Level Type is being requested.
     */
    public enum CBLevelType
    {
        /**
         * Set this to have Chartboost optimize your creative for Advanced Players. Use this value if the value used in setLevel()
         * corresponds the highest level your user has reached.
         */
        HIGHEST_LEVEL_REACHED = 1,

        /**
         * Set this to have Chartboost optimize your creative for players moving forward through Areas of the game. Use this value if the value used in 
         * setLevel() is the current area of the game the user is in.
         */
        CURRENT_AREA = 2,

        /**
         * Set this to have Chartboost optimize your creative for Character Level players. Use this value of the value used in setLevel() 
         * corresponds to a Character Level or a similar data point in the game.
         */
        CHARACTER_LEVEL = 3,

        /**
         * Set this to have Chartboost optimize your creative for Sequential Level players . Use this value of the value used in setLevel() 
         * corresponds to a Sequential Level or a similar data point in the game.
         */
        OTHER_SEQUENTIAL = 4,

        /**
         * Set this to have Chartboost optimize your creative for Non-Sequential Level players. Use this value of the value used in setLevel() 
         * corresponds to a Non-Sequential Level or a similar data point in the game.
         */
        OTHER_NONSEQUENTIAL = 5
    }
}
