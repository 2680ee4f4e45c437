/*
 * Builds a user record from string values and parses counts and amounts to numbers: coin becomes a
 * long and the rest become ints. An integer type flag, compared against ESTORYFLAG values, decides
 * which identity fields and which extra fields the constructor fills in. Fields the constructor
 * does not assign keep their default values.
 */
using System;
using Random = UnityEngine.Random;

using JsonFx.Json;

namespace DorteRia.Data.Model {
    public class c_user {
        public string mid;
        public string uid;
        public int game_level;
        public int experience;
        public int star_point;
        public string wdate;
        public long coin;
        public int jewel;
        public int max_life;
        public string fb_credit;
        public string fb_fname;
        public string fb_name;
        public string fb_imgsrc;
        public int total_spend;
        public int neighbor_count;
        public string life_reward_date;
        public string start_unix_time;
        public int level_zone;
        public string life_process_time;
        public string unix_life_reward_date;
        public string signed_key;
        public int dailyspin;
        public int days;
        public string dailyspin_leftTime;
        public int friends_count;
        public int MAX_LEVEL;
        public int BONUS_TERM;
        public bool sendable;
        public int waiting;
        public int life;
        public string unique_id;

        /// <summary>
        /// Every parsed argument must be valid numeric text, or int.Parse or long.Parse throws and
        /// the object is never built. Arguments that the branches below do not read for the given
        /// type may hold anything.
        /// </summary>
        public c_user(int type, string _mid, string _uid, string _game_level, string _experience, string _star_point, string _wdate, string _coin, string _jewel, string _max_life,
                    string _fb_credit, string _fb_fname, string _fb_name, string _fb_imgsrc, string _total_spend, string _neighbor_count, string _life_reward_date, string _start_unix_time,
                    string _level_zone, string _life_process_time, string _unix_life_reward_date, string _signed_key, string _dailyspin, string _days, string _dailyspin_leftTime, string _sendable, string _waiting, string _life) {

            this.game_level = int.Parse(_game_level);
            this.coin = long.Parse(_coin);
            this.fb_fname = _fb_fname;
            this.fb_name = _fb_name;
            this.fb_imgsrc = _fb_imgsrc;
            this.life = int.Parse(_life);
            this.max_life = int.Parse(_max_life);
            this.jewel = int.Parse(_jewel);
            this.level_zone = int.Parse(_level_zone);
            this.star_point = int.Parse(_star_point);
            this.life_process_time = _life_process_time;

            // For REVIEW, the _mid argument is stored as unique_id, while mid, uid and
            // neighbor_count are left unset and _neighbor_count is never parsed. For every other
            // type, _neighbor_count must be numeric.
            if(type != (int)ESTORYFLAG.REVIEW) {
                this.neighbor_count = int.Parse(_neighbor_count);
                this.mid = _mid;
                this.uid = _uid;
            } else {
                this.unique_id = _mid;
            }

            // Only INIT reads _sendable and _waiting, and only INIT skips _dailyspin. sendable is
            // true only when _sendable parses to exactly 1, so "2" or "0" both give false.
            if(type == (int)ESTORYFLAG.INIT) {                
                this.sendable = int.Parse(_sendable) == 1 ? true : false;
                this.waiting = int.Parse(_waiting);
            } else if(type == (int)ESTORYFLAG.PLAY) {
                // PLAY and the final else branch do the same thing: both parse _dailyspin and
                // leave sendable and waiting at their defaults.
                this.dailyspin = int.Parse(_dailyspin);
            } else {
                this.dailyspin = int.Parse(_dailyspin);
            }
        }
    }
}
