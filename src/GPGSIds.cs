/// <summary>
/// Holds thirteen string identifiers as public constants, twelve prefixed achievement_ and one
/// prefixed leaderboard_, so other code can refer to them by name instead of repeating the
/// literals. Because they are const, each value is copied into calling code when it is compiled, so
/// callers in other assemblies must be rebuilt after a value changes.
/// </summary>
public static class GPGSIds {
           public const string achievement_amistad = "ACHIEVEMENT_AMISTAD_ID"; 
        public const string achievement_divisin_5 = "ACHIEVEMENT_DIVISIN_5_ID"; 
        public const string achievement_jugn = "ACHIEVEMENT_JUGN_ID"; 
        public const string achievement_ms_packs = "ACHIEVEMENT_MS_PACKS_ID"; 
        public const string achievement_coleccionista = "ACHIEVEMENT_COLECCIONISTA_ID"; 
        public const string achievement_todo_o_nada = "ACHIEVEMENT_TODO_O_NADA_ID"; 
        public const string achievement_todo_o_nada_ii = "ACHIEVEMENT_TODO_O_NADA_II_ID"; 
        public const string achievement_amistad_ii = "ACHIEVEMENT_AMISTAD_II_ID"; 
        public const string leaderboard_ranking_de_puntuaciones = "LEADERBOARD_RANKING_DE_PUNTUACIONES_ID"; 
        public const string achievement_jugn_ii = "ACHIEVEMENT_JUGN_II_ID"; 
        public const string achievement_ms_packs_ii = "ACHIEVEMENT_MS_PACKS_II_ID"; 
        public const string achievement_divisin_15 = "ACHIEVEMENT_DIVISIN_15_ID"; 
        public const string achievement_coleccionista_ii = "ACHIEVEMENT_COLECCIONISTA_II_ID"; 
        }
