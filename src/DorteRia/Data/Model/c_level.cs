/*
 * Empty model type: a public no-argument constructor and no fields or behavior.
 */
using System;
using Random = UnityEngine.Random;

using JsonFx.Json;

namespace DorteRia.Data.Model {
    public class c_level {
        public c_level() {
            
        }
    }
}
