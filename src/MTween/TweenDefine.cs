/*
 * Declares an empty class in the MTween namespace; it has no members.
 */
using UnityEngine;

namespace MTween
{
    public class TweenDefine
    {

    }
}
