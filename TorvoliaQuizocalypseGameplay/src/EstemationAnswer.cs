/*
 * Serializable type with no members, created by each Question's constructor.
 */
using System;

namespace Torvolia.Quizocalypse.Gameplay
{
    [Serializable]
    public class EstemationAnswer
    {
    }
}
