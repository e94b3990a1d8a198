namespace DesktopDictation
{
    public static class ObjectIdTools
    {
        /// <summary>
        /// The engine's object id whose root is the given id (a speaker's or an author's).
        /// </summary>
        public static DorriNia.ObjectId construct(string root)
        {
            DorriNia.ObjectId objectId = new DorriNia.ObjectIdClass();
            objectId.setRoot(root);
            return objectId;
        }
    }
}
