// Stand-in for Zenject's DiContainer and its binding chain (working injection): Bind/To/From*/As*, Inject, Resolve.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        readonly List<BindInfo> _bindings = new List<BindInfo>();
        readonly Dictionary<Type, object> _cache = new Dictionary<Type, object>();

        public BindInfo Bind<T>() => Bind(typeof(T));

        public BindInfo Bind(params Type[] contracts)
        {
            var info = new BindInfo(contracts);
            _bindings.Add(info);
            return info;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T), null);

        public void Inject(object target)
        {
            var types = new List<Type>();
            for (var t = target.GetType(); t != null; t = t.BaseType) types.Insert(0, t);
            foreach (var t in types)
            {
                foreach (var f in t.GetFields(Members).Where(f => f.IsDefined(typeof(InjectAttribute))))
                    f.SetValue(target, Resolve(f.FieldType, target));
                foreach (var p in t.GetProperties(Members).Where(p => p.IsDefined(typeof(InjectAttribute))))
                    p.SetValue(target, Resolve(p.PropertyType, target));
            }
            foreach (var m in types.SelectMany(t => t.GetMethods(Members)).Where(m => m.IsDefined(typeof(InjectAttribute))))
                m.Invoke(target, m.GetParameters().Select(p => Resolve(p.ParameterType, target)).ToArray());
        }

        object Resolve(Type type, object target)
        {
            // A request for List<T> is matched only against that exact type here, whereas Zenject
            // fills such a list from every binding of T. Zenject also binds DiContainer to itself,
            // which this stub does not.
            var found = _bindings.Where(b => b.Contracts.Contains(type)).ToList();
            if (found.Count != 1)
                throw new ZenjectException((found.Count == 0 ? "Unable to resolve '" : "Found multiple matches for '") + type +
                                           "'" + (target == null ? "" : " while injecting " + target.GetType()));
            return Get(found[0], type, target);
        }

        object Get(BindInfo b, Type requested, object target)
        {
            var concrete = b.Concrete ?? requested;
            if (b.Scope == BindInfo.Lifetime.Transient) return Create(b, concrete, target);
            if (!_cache.TryGetValue(concrete, out var value)) _cache[concrete] = value = Create(b, concrete, target);
            return value;
        }

        object Create(BindInfo b, Type concrete, object target)
        {
            if (b.Provider != null)
                return b.Provider(concrete, target) ?? throw new ZenjectException("Unable to find a '" + concrete + "' for " + target?.GetType());
            if (typeof(Component).IsAssignableFrom(concrete))
                throw new ZenjectException("Cannot create component '" + concrete + "' with new");
            var ctors = concrete.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute))) ??
                       ctors.Where(c => c.IsPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault() ??
                       throw new ZenjectException("No public constructor on '" + concrete + "'");
            var obj = ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType, null)).ToArray());
            Inject(obj);
            return obj;
        }
    }

    public class BindInfo
    {
        internal enum Lifetime { Transient, Single }

        internal readonly Type[] Contracts;
        internal Type Concrete;
        internal Func<Type, object, object> Provider;
        internal Lifetime Scope;

        internal BindInfo(Type[] contracts)
        {
            Contracts = contracts;
        }

        public BindInfo To<T>() => To(typeof(T));

        public BindInfo To(Type concrete)
        {
            Concrete = concrete;
            return this;
        }

        public BindInfo FromInstance(object instance)
        {
            Provider = (type, target) => instance;
            return this;
        }

        public BindInfo FromComponentSibling()
        {
            Provider = (type, target) => (target as Component)?.GetComponent(type);
            return this;
        }

        public BindInfo AsSingle() => As(Lifetime.Single);

        public BindInfo AsTransient() => As(Lifetime.Transient);

        BindInfo As(Lifetime scope)
        {
            Scope = scope;
            return this;
        }
    }
}
