/*
 * Names every sound the game plays: one main background track, then gameplay effects, then
 * interface cues.
 */
using UnityEngine;

public enum SoundName
{
    bgm_main,
    effect_throw,  //扔出去的声音
    effect_hitHand,  //打到手上
    effect_hitTable,  //打到桌子
    effect_catch, //飞镖被手接住
    effect_spring,   //弹簧
    effect_window,  //玻璃打碎回弹
    effect_electricWave, //电波
    effect_broken,  //打碎墙壁
    effect_stick,  //胶水粘上
    effect_rain,  //雨
    effect_pant,   //紧张呼吸
    effect_burn,  //打火机点燃导火索
    effect_scissor,
    effect_fan,  // 风扇声
    effect_surprise,  //惊吓
    effect_drink,  //喝水
    effect_bird,  //小鸟
    effect_glass, //碰到玻璃
    effect_vomit,  //呕吐声音
    effect_getWater,  //接水声
    effect_crow,   //乌鸦叫
    effect_sorry,  //好无辜哦
    effect_timeOver,  //时间到
    effect_hot, //好热

    /// <summary>
    /// The values are implicit and follow declaration order, so inserting a name shifts every later
    /// value; ui_success is 25 here.
    /// </summary>
    ui_success,    //成功
    ui_failed,     //失败
    ui_item,       //获得物品
    ui_alert,       //弹出提示
    ui_notice,     //失败提示
}
