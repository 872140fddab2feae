// Stand-in for Beebyte's Obfuscator attribute that keeps a member's name through obfuscation
// (this build is not obfuscated: it marks the member and does nothing).
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SkipRename : Attribute
    {
    }
}
