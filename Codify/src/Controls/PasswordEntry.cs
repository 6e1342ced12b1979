/*
 * Serializable name and password pair, kept in the saved password list.
 */
using System;

namespace Codify.Controls
{
    [Serializable]
    public class PasswordEntry
    {
        public String EntryName { get; set; }
        public String Password { get; set; }
    }
}
