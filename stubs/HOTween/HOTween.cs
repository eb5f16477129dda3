// Stand-in for the HOTween tweening library: moves a property to its target, frame by frame.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
        internal float delay;

        public TweenParms Prop(string name, object endValue)
        {
            props[name] = endValue;
            return this;
        }

        public TweenParms Delay(float seconds)
        {
            delay = seconds;
            return this;
        }
    }

    public static class HOTween
    {
        /// <summary>After the delay, each Vector3 property goes from its value then to its target over the duration.</summary>
        public static void To(object target, float duration, TweenParms parms)
        {
            float start = Time.time + parms.delay;
            var from = new Dictionary<PropertyInfo, Vector3>();
            EngineLoop.tickers.Add(() =>
            {
                if (target is Object && (Object)target == null) return false;
                if (Time.time < start) return true;
                float t = Mathf.Clamp01((Time.time - start) / duration);
                foreach (KeyValuePair<string, object> prop in parms.props)
                {
                    PropertyInfo p = target.GetType().GetProperty(prop.Key);
                    if (!from.ContainsKey(p)) from[p] = (Vector3)p.GetValue(target);
                    p.SetValue(target, Vector3.Lerp(from[p], (Vector3)prop.Value, t));
                }
                return t < 1;
            });
        }
    }
}
