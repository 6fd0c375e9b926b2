/*
 * Shows a verdict for the current user from their saved trend records. GetParentTrend averages the
 * two stored values over all records and keeps the larger average in max. OnAnalysis maps max to a
 * face sprite and to one of nine text bands, using the tables that GetData builds. OnStartMenu3 is
 * the entry point, and it calls OnAnalysis only after GetParentTrend succeeds, because OnAnalysis
 * reads max. When no records load, a no-data tip replaces the top panel instead.
 */
using UnityEngine;

public class ParentMenu3 : MonoBehaviour
{

    /// <summary>
    /// Holds the larger of the two integer averages from GetParentTrend. It is written only when
    /// loading succeeds. OnAnalysis fills labels only when it is in 0..100.
    /// </summary>
    private int max;

    /// <summary>
    /// Needs at least three entries, because OnAnalysis writes the opening phrase, the rating word
    /// and the closing phrase to elements 0, 1 and 2.
    /// </summary>
    public UILabel[] labelTop;
    public UILabel labelBottom;

    /// <summary>
    /// top0, top1, top2 and bottom0 are parallel nine-entry tables read with one band index in
    /// OnAnalysis. Adding or removing a band means changing all four tables and the branch chain
    /// together.
    /// </summary>
    string[] top0;
    string[] top1;
    string[] top2;
    string[] bottom0;
    string[] bottom1;

    /// <summary>
    /// OnAnalysis switches this sprite among three face names according to max.
    /// </summary>
    public UISprite face;

    /// <summary>
    /// Shown, with panelTop hidden, when the current user has no usable records.
    /// </summary>
    public GameObject  tipData;
    public GameObject  bgBlack;
    public GameObject  panelTop;

	// Use this for initialization
	void  Start ()
    {
        
	}

    public void OnStartMenu3()
    {
        // The record name is the fixed prefix plus the currentUser value from the parent config,
        // which is the key ParentUserControl writes when a user is selected.
        ParentConfig cfg = new ParentConfig();
        string name = "ParentData" + cfg.GetXMLTxt("currentUser", string.Empty);

        if (!GetParentTrend(name))
        {
            // Failure path: shows the no-data tip, hides the results panel and moves the black
            // background to z -2.5. It returns without touching max or the labels.
            tipData.SetActiveRecursively(true);
            panelTop.SetActive(false);
            bgBlack.transform.localPosition = new Vector3(0, 0, -2.5f);
            return;
        }
        
        // Only reached after GetParentTrend has set max for this user.
        OnAnalysis();
    }

    private void GetData()
    {
        // Any Language preference other than exactly English selects the second set of tables, and
        // that includes an unset preference, which reads as an empty string.
        if (PlayerPrefs.GetString("Language") == "English")
        {
            // Entry i of each table belongs to band i in OnAnalysis. Band 0 covers 0 to 19, each
            // later entry covers ten points, and entry 8 covers 90 to 100.
            top0 = new string[]{"Keep it up, your latest performance is", 
                                "Keep it up, your latest performance is",
                                "Keep it up, your latest performance is",
                                "Well done, your latest performance is",
                                "Well done, your latest performance is" ,
                                "Well done, your latest performance is",
                                "Congratulations! your latest performance is",
                                "Congratulations! your latest performance is",
                                "Congratulations! your latest performance is"};
            // This rating word goes to its own label, between the opening phrase and the closing
            // phrase.
            top1 = new string[]{"BELOW AVERAGE",
                                "QUITE NERVOUS",
                                "ANXIOUS",
                                "AVERAGE",
                                "ABOUVE AVERAGE",
                                "DOING WELL",
                                "AWSOME",
                                "IMPRESSIVE",
                                "SUPERB"};
            top2 = new string[]{"Just keep believing in yourself, you’re the best!",
                                 "Just keep believing in yourself, you’re the best!",
                                 "Just keep believing in yourself, you’re the best!",
                                 "You can do better than this!",
                                 "You can do better than this!",
                                 "You can do better than this!",
                                 "Keep trying, you’ll start to see great improvement! ",
                                 "Just keep trying!",
                                 "You’re the greatest, keep it up!"};
            // Verbatim strings keep the blank lines between the three numbered tips inside the
            // label text.
            bottom0 = new string[]{@"1.Pay attention to your child’s resting schedule. It is beneficial to brain performance.

2.Encourage children to finish small tasks independently and give them confidence.

3.Attention training should start with the activities which your child interested in.",
                                    
                                    @"1.Support your child on difficult tasks and give encouragement.

2.When facing challenges, children could easily get anxious. Keep them calm and breath deeply. It makes the brain perform more efficiently.

3.Keep the environment clean and tidy. Avoid external distractions.",

                                    @"1.Attention training should start with the activities which your child interested in.

2.When facing challenges, children could easily get anxious. Keep them calm and breath deeply. It makes the brain perform more efficiently.

3. Encourage children to finish small tasks independently and give them confidence.",

                                    @"1.Encourage children to finish small tasks independently and give them confident.

2.Teach your child how to self-motivate and self-driven. It could help improving he/her attention initiation.

3.When facing challenges, children could easily get anxious. Keep them calm and breath deeply. It makes the brain perform more efficiently.",

                                    @"1.Avoid overusing the brain, switch between attention and relaxation training.

2.Provide a clean, tidy environment, avoid distraction when the child is focusing in one tasks.

3.Establish a proper sitting and standing posture for your child, it will benefit the motor control of the brain.",

                                    @"1.Encourage independent and quiet thinking. Reward the child in the right time.

2.Pay attention to your child’s resting schedule. It is beneficial to brain performance.

3.You could be surprise when giving a challenging task and encouraging them to complete it on their own.",
                                    @"1.Your child has great potential. Proper guideline will helps a lot in brain development.

2.Provide a clean, tidy environment, avoid distraction when the child is focusing in one tasks.

3.You will be quite surprising when giving a challenging task and encouraging them to complete it on their own.",
                                    @"1.Your child has great potential in self-control. Transfer these positive aspects to daily life and study.

2.Keep a healthy diet, it would benefit the growth of the brain.

3.Before attention training, try to do some meditation or relaxation training.",
                                    @"1.Your child has great potential in self-control. Transfer these positive aspects to daily life and study.

2.When facing challenges, children could easily get anxious. Keep them calm and breath deeply. It makes the brain perform more efficiently.

3.Keep a balanced time schedule. Pick a sport you like. Physical exercise also benefits the brain."};
        }
        else
        {
            // These tables mirror the English ones entry for entry, so one band index works for
            // either language.
            top0 = new string[] {"加油，本次意念力测试表现有点",
                                 "加油，本次意念力测试表现有点",
                                 "加油，本次意念力测试表现有点",
                                 "不错呦，本次意念力测试表现",
                                 "不错呦，本次意念力测试表现",
                                 "不错呦，本次意念力测试表现",
                                 "恭喜你，本次意念力测试表现",
                                 "恭喜你，本次意念力测试表现",
                                 "恭喜你，本次意念力测试表现"};

            top1 = new string[] {"偏差",
                                 "紧张",
                                 "焦虑",
                                 "普通",
                                 "一般",
                                 "良好",
                                 "优秀",
                                 "非常优秀",
                                 "超级优秀"};
            top2 = new string[] {"但相信你是最棒的!",
                                 "但相信你是最棒的!",
                                 "但相信你是最棒的!",
                                 "你还可以做的更好噢！",
                                 "你还可以做的更好噢！",
                                 "你还可以做的更好噢！",
                                 "你好厉害噢，要继续保持噢！",
                                 "你太棒了，要继续保持噢！",
                                 "你是最棒的，要继续保持噢！"};
            bottom0 = new string[]{@"1.劳逸结合，注意孩子的作息时间，良好的休息有助于大脑的表现。

2.当孩子表现出独立行为时，哪怕是微小的进步，父母应及时给予鼓励，使他们树立起”我能行”的信心。

3.多关注孩子的兴趣爱好，围绕爱好培养引导孩子进入安静或专注的状态。",
                                    
                                    @"1.帮助孩子正视困难、克服困难，加大自我管理的力度，不断地激励他。

2.遇到困难时引导孩子不要烦躁或紧张，学会呼吸法或想象法达到大脑放松，安静专注的大脑更有效率。

3.提供一个整洁的环境，在孩子思考或独立完成任务时减少外部干扰。",

                                    @"1.多关注孩子的兴趣爱好，围绕爱好培养引导孩子进入安静或专注的状态。

2.遇到困难时引导孩子不要烦躁或紧张，学会呼吸法或想象法达到大脑放松，安静专注的大脑更有效率。

3.多多鼓励孩子独立完成力所能及的事情，增强孩子的自信心。",

                                    @"1.多多鼓励孩子独立完成力所能及的事情，增强孩子的自信心。

2.学会确立目标并不断自我暗示，有助于培养专注力。

3.遇到困难时引导孩子不要烦躁或紧张，学会呼吸法或想象法达到大脑放松，安静专注的大脑更有效率。",

                                    @"1.关注孩子的大脑疲劳程度，注意放松和专注的劳逸结合。

2.提供一个整洁的环境，在孩子思考或独立完成任务时减少外部干扰。

3.教育孩子保持端正的坐姿与站姿，有助于大脑对身体的自控力。 ",

                                    @"1.多多鼓励孩子静心思考，给予适当的奖励。

2.注意孩子的作息时间，良好的休息有助于大脑的表现。

3.适当给予孩子一些挑战，鼓励独立完成任务，说不定您会有意外的惊喜哦。",
                                    @"1.您的孩子有很好的大脑自控能力潜力，从小培养有利于以后的成长哦。

2.保持孩子周围环境的安静和整洁，减少外部的干扰。

3.适当给予孩子一些挑战，鼓励独立完成任务，说不定您会有意外的惊喜哦。",
                                    @"1.您的孩子有很好的大脑自控能力，要多引导他把这些能力用在学习的生活中哦。

2.注重孩子饮食的营养健康，帮助大脑发育。

3.集中注意力之前，还可做些适当的放松训练噢，鼓励孩子“静”思考。",
                                    @"1.您的孩子有很好的大脑自控能力，要多引导他把这些能力用在学习的生活中哦。

2.遇到困难时，请鼓励孩子独立静心思考。

3.注意劳逸结合，择喜欢的体育运动，适量运动有助于集中注意力。 "};
        }
    }
    /// <summary>
    /// Returns false, leaving max unchanged, when the file fails to load, the data is null, or the
    /// date array is null or empty. Otherwise it sums attValue and medValue over every record.
    /// </summary>
    private bool GetParentTrend(string name)
    {
        ParentXMLControl.PlayerData playerData = new ParentXMLControl.PlayerData();
        if (!playerData.LoadPlayer(name))
        {
            return false;
        }
        ParentXMLControl.PlayerData.PlayerDataXML_Parent trend = playerData.GetData();
        if (trend == null)
        {
            return false;
        }
        if (trend.date == null)
        {
            return false;
        }
        if (trend.date.Length == 0)
        {
            return false;
        }
        // Both sums are ints, and the averages below use integer division, which truncates.
        int att = 0;
        int med = 0;
        for (int i = 0; i < trend.date.Length; i++)
        {
            att += trend.date[i].attValue;
            med += trend.date[i].medValue;
        }

        // Example: attValue 45, 50, 52 and medValue 70, 61, 62 give 147/3 = 49 and 193/3 = 64, so
        // max = 64. When the averages tie, the else branch stores the medValue average, which has
        // the same value.
        if (att / trend.date.Length > med / trend.date.Length)
            max = att / trend.date.Length;
        else
            max = med / trend.date.Length;
        return true;
    }
    /// <summary>
    /// Rebuilds the text tables on every call, so a change of language shows the next time this
    /// menu opens.
    /// </summary>
    private void OnAnalysis()
    {
        GetData();

        // The face has its own thresholds, which do not match the ten-point text bands: below 30,
        // then 30 to 64, then 65 and up. With max 64 it picks xiaolian2.
        if (max<30)
        {
            face.spriteName = "xiaolian3";
        }
        else if (max>=30 && max<65)
        {
            face.spriteName = "xiaolian2";
        }
        else
        {
            face.spriteName = "xiaolian1";
        }

        // The band is chosen by tens, so max 64 lands on index 5. A max below 0 or above 100
        // matches no branch and leaves the labels as they were.
        if ((max >= 0) && (max < 20))
        {
            this.labelTop[0].text = top0[0];
            this.labelTop[1].text = top1[0];
            this.labelTop[2].text = top2[0];
            this.labelBottom.text = bottom0[0];

        }
        else if ((max >= 20) && (max < 30))
        {
            this.labelTop[0].text = top0[1];
            this.labelTop[1].text = top1[1];
            this.labelTop[2].text = top2[1];
            this.labelBottom.text = bottom0[1];

        }
        else if ((max >= 30) && (max < 40))
        {
            this.labelTop[0].text = top0[2];
            this.labelTop[1].text = top1[2];
            this.labelTop[2].text = top2[2];
            this.labelBottom.text = bottom0[2];

        }
        else if ((max >= 40) && (max < 50))
        {
            this.labelTop[0].text = top0[3];
            this.labelTop[1].text = top1[3];
            this.labelTop[2].text = top2[3];
            this.labelBottom.text = bottom0[3];

        }
        else if ((max >= 50) && (max < 60))
        {
            this.labelTop[0].text = top0[4];
            this.labelTop[1].text = top1[4];
            this.labelTop[2].text = top2[4];
            this.labelBottom.text = bottom0[4];

        }
        else if ((max >= 60) && (max < 70))
        {
            this.labelTop[0].text = top0[5];
            this.labelTop[1].text = top1[5];
            this.labelTop[2].text = top2[5];
            this.labelBottom.text = bottom0[5];

        }
        else if ((max >= 70) && (max < 80))
        {
            this.labelTop[0].text = top0[6];
            this.labelTop[1].text = top1[6];
            this.labelTop[2].text = top2[6];
            this.labelBottom.text = bottom0[6];

        }
        else if ((max >= 80) && (max < 90))
        {
            this.labelTop[0].text = top0[7];
            this.labelTop[1].text = top1[7];
            this.labelTop[2].text = top2[7];
            this.labelBottom.text = bottom0[7];

        }
        else if ((max >= 90) && (max <= 100))
        {
            // The last band includes 100 itself, so it spans eleven values.
            this.labelTop[0].text = top0[8];
            this.labelTop[1].text = top1[8];
            this.labelTop[2].text = top2[8];
            this.labelBottom.text = bottom0[8];

        }

    }

}
