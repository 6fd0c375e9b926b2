/*
 * Holds one brainwave sample taken during a game: attention and meditation scores, per-band
 * readings, the game level, timing fields, and the attention and meditation distribution shares.
 * All members are plain get/set properties over private fields with no validation, so a caller can
 * store out-of-range or inconsistent values, and unset members keep their type's default.
 */
using System;

namespace DrateRio.Elrorix.GameLogEntity
{
    public class GameLogDetail
    {
        /// <summary>
        /// Identifies this sample on its own; nothing here ties it to a GameLog record.
        /// </summary>
        private Guid _gameLogDetailId;
        public Guid GameLogDetailId
        {
            get { return _gameLogDetailId; }
            set { _gameLogDetailId = value; }
        }

        /// <summary>
        /// Kept as a float, separate from the DateTime fields CollectTime and UseDate; no code here
        /// keeps these in step.
        /// </summary>
        private float _time;
        public float Time
        {
            get { return _time; }
            set { _time = value; }
        }

        /// <summary>
        /// Att and Med are plain ints; the class enforces no upper or lower bound on the scores.
        /// </summary>
        private int _att;
        public int Att
        {
            get { return _att; }
            set { _att = value; }
        }

        private int _med;
        public int Med
        {
            get { return _med; }
            set { _med = value; }
        }

        /// <summary>
        /// Band readings from Alpha1 through Delta are each a separate int, with no range check and
        /// no relation enforced between them.
        /// </summary>
        private int _alpha1;
        public int Alpha1
        {
            get { return _alpha1; }
            set { _alpha1 = value; }
        }

        private int _alpha2;
        public int Alpha2
        {
            get { return _alpha2; }
            set { _alpha2 = value; }
        }

        private int _beta1;
        public int Beta1
        {
            get { return _beta1; }
            set { _beta1 = value; }
        }

        private int _beta2;
        public int Beta2
        {
            get { return _beta2; }
            set { _beta2 = value; }
        }

        private int _theta;
        public int Theta
        {
            get { return _theta; }
            set { _theta = value; }
        }

        private int _gamma1;
        public int Gamma1
        {
            get { return _gamma1; }
            set { _gamma1 = value; }
        }

        private int _gamma2;
        public int Gamma2
        {
            get { return _gamma2; }
            set { _gamma2 = value; }
        }

        private int _delta;
        public int Delta
        {
            get { return _delta; }
            set { _delta = value; }
        }

        private int _gameLevel;
        public int GameLevel
        {
            get { return _gameLevel; }
            set { _gameLevel = value; }
        }

        /// <summary>
        /// CollectTime and UseDate are two separate DateTime values; setting one never updates the
        /// other.
        /// </summary>
        private DateTime _collectTime;
        public DateTime CollectTime
        {
            get { return _collectTime; }
            set { _collectTime = value; }
        }

        /// <summary>
        /// AttEff, MedEff, AttTime and MedTime are set independently of Att and Med; nothing here
        /// derives them from the samples.
        /// </summary>
        private int _attEff;
        public int AttEff
        {
            get { return _attEff; }
            set { _attEff = value; }
        }

        private int _medEff;
        public int MedEff
        {
            get { return _medEff; }
            set { _medEff = value; }
        }

        private int _attTime;
        public int AttTime
        {
            get { return _attTime; }
            set { _attTime = value; }
        }

        private int _medTime;
        public int MedTime
        {
            get { return _medTime; }
            set { _medTime = value; }
        }

        private DateTime _useDate;
        public DateTime UseDate
        {
            get { return _useDate; }
            set { _useDate = value; }
        }

        /// <summary>
        /// PAtt0, PAtt20, PAtt40, PAtt60 and PAtt80 form five float shares named in steps of 20;
        /// nothing here checks that they add up to any total.
        /// </summary>
        private float _pAtt0;
        public float PAtt0
        {
            get { return _pAtt0; }
            set { _pAtt0 = value; }
        }

        private float _pAtt20;
        public float PAtt20
        {
            get { return _pAtt20; }
            set { _pAtt20 = value; }
        }

        private float _pAtt40;
        public float PAtt40
        {
            get { return _pAtt40; }
            set { _pAtt40 = value; }
        }

        private float _pAtt60;
        public float PAtt60
        {
            get { return _pAtt60; }
            set { _pAtt60 = value; }
        }

        private float _pAtt80;
        public float PAtt80
        {
            get { return _pAtt80; }
            set { _pAtt80 = value; }
        }

        /// <summary>
        /// PMed0 to PMed80 mirror the PAtt group for meditation, with the same lack of checks.
        /// </summary>
        private float _pMed0;
        public float PMed0
        {
            get { return _pMed0; }
            set { _pMed0 = value; }
        }

        private float _pMed20;
        public float PMed20
        {
            get { return _pMed20; }
            set { _pMed20 = value; }
        }

        private float _pMed40;
        public float PMed40
        {
            get { return _pMed40; }
            set { _pMed40 = value; }
        }

        private float _pMed60;
        public float PMed60
        {
            get { return _pMed60; }
            set { _pMed60 = value; }
        }

        private float _pMed80;
        public float PMed80
        {
            get { return _pMed80; }
            set { _pMed80 = value; }
        }

    }
}
