// Config namespaces that callers import but that hold no table of this version (empty, so each using resolves).
namespace cfg.Award { }
namespace cfg.Char { }
namespace cfg.General { }
namespace cfg.Good { }
namespace cfg.Language { }
namespace cfg.Limited { }
namespace cfg.Mail { }
namespace cfg.Mobile { }
namespace cfg.Monster { }
namespace cfg.Movie { }
namespace cfg.Msg { }
namespace cfg.PowerPackage { }
namespace cfg.Recharge { }
namespace cfg.Role { }
namespace cfg.Unit { }
namespace cfg.battle { }
namespace cfg.mapdungeon { }
