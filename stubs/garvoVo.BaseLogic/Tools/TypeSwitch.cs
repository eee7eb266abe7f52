// Stand-in for the maker's garvoVo framework, which can't be had: only what the IXS logic uses.

using System;
using System.Collections.Generic;

namespace garvoVo.BaseLogic.Tools
{
    public class TypeSwitch
    {
        private readonly Dictionary<Type, Action<object>> matches = new Dictionary<Type, Action<object>>();

        public TypeSwitch Case<T>(Action<T> action)
        {
            matches.Add(typeof(T), o => action((T)o));
            return this;
        }

        public void Switch(object message)
        {
            Action<object> action;
            if (!matches.TryGetValue(message.GetType(), out action))
            {
                throw new Exception("TypeSwitch: no case registered for " + message.GetType().FullName);
            }

            action(message);
        }
    }
}
