/*
 * Scene contract whose two steps, Out and Exit, each return an IEnumerator for callers to iterate.
 */
using System.Collections;
using UnityEngine;

namespace Dranonor
{
    public interface ISceneBase
    {
        IEnumerator Out();
        IEnumerator Exit();
    }
}
