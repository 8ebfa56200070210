/*
 * Forwards a JavaScript expression to a native iOS function, naming the Unity object and method
 * that receive the result; on other platforms the call does nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace UnityGardeFen
{
    internal class SFUnityJSInterface
    {
        /// <summary>
        /// Linked statically into the iOS build.
        /// </summary>
        [DllImport("__Internal", EntryPoint="_evaluateJavascript")]
        private static extern void _evaluateJavascript(string javascriptExpression, string objectName, string methodName);
        
        public static void EvaluateJavascript(string javascriptExpression, string callbackObjectName, string callbackMethodName)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                _evaluateJavascript(javascriptExpression, callbackObjectName, callbackMethodName);
        }
    }
}
