using System;


namespace AlriLin.Actor.Operator {
	///  common information for all entity classes.
    [Serializable]
    public sealed class CommonInformation : ICloneable {
        public CommonInformation() {}

        public CommonInformation(string key, string category) {
            PrefabKey = key;
            Category = category;
        }

        public CommonInformation(CommonInformation commonInformation) {
            PrefabKey = commonInformation.PrefabKey;
            Category = commonInformation.Category;
        }
        
		 /// unique key which is used to spawn an object.
        public string PrefabKey { get; }
        
		 ///  differentiate between blocks and items like this.
        public string Category { get; } = "Default";
        
		 /// copy this entity.
        public object Clone() {
            return new CommonInformation(PrefabKey, Category);
        }
    }
}
