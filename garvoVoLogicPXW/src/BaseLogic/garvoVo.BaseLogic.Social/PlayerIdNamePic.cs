using System;

namespace garvoVo.BaseLogic.Social
{
    /// <summary>
    /// A player's id, name and picture address.
    /// </summary>
    public class PlayerIdNamePic
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
    }
}
