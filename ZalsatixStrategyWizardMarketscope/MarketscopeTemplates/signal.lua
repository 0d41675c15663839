{$MainComment$}

-- The source the signal is attached to, and its buy and sell marks.
local mSource;
local mBuySignal;
local mSellSignal;

-- The timeframe that feeds each stream, by stream.
local _gUpdatePeriods = {};
-- The history stream of each subscription, by subscription id.
local _gSubscriptions = {};
{$Local_VariableDefinition$}
{$Local_FunctionDeclaration$}

function Init()
    {$Init_PropertyDefinition$}
    indicator:requiredSource(core.Bar);
    indicator:type(core.Indicator);
    {$Init_ParameterDefinition$}
end

function Prepare(nameOnly)
    mSource = instance.source;
    {$Prepare_Validation$}
    {$Prepare_VariableDefinition$}
    {$Prepare_VariableSetup$}
    {$Prepare_InstanceNameSetup$}
    if nameOnly then
        return;
    end
    mBuySignal = instance:createTextOutput("Buy", "Buy", "Wingdings", 10, core.H_Center, core.V_Bottom, core.rgb(0, 255, 0), 0);
    mSellSignal = instance:createTextOutput("Sell", "Sell", "Wingdings", 10, core.H_Center, core.V_Top, core.rgb(255, 0, 0), 0);
    {$Prepare_DatasourceDefinition$}
    {$Prepare_IndicatorDefinition$}
    {$Prepare_AddCommand$}
end

function Update(period, mode)
end

-- Called with the subscription id, its stream and the period that changed.
function ExtUpdate(id, source, period)
    {$Update_IndicatorUpdate$}
    {$Update_ExpressionDefinition$}
    {$Update_ActivationPointProcessing$}
end

-- Updates of the subscriptions and the commands of the signal arrive here.
function AsyncOperationFinished(cookie, success, message)
    local stream = _gSubscriptions[cookie];
    if stream ~= nil then
        ExtUpdate(cookie, stream, stream:size() - 1);
    end
    {$HandleCommand$}
end

-- Subscribes to the prices of an instrument and timeframe; streamType "bar" gives the bar stream,
-- "open", "high", "low" or "close" one of its price streams. Updates call ExtUpdate with id.
function ExtSubscribe(id, instrument, period, isBid, streamType)
    local history = core.host:execute("getSyncHistory", instrument, period, isBid, 300, id, id + 10000);
    _gSubscriptions[id] = history;
    local stream = history;
    if streamType ~= "bar" and history:isBar() then
        stream = history[streamType];
    end
    _gUpdatePeriods[history] = period;
    _gUpdatePeriods[stream] = period;
    return stream;
end

-- The newest bar of a stream fed by a bar timeframe is still forming, so a closed bar lies one
-- period earlier.
function getClosedPeriod(stream, index)
    local period = _gUpdatePeriods[stream];
    if period ~= nil and period ~= "t1" then
        return index - 1;
    end
    return index;
end

function canCalculate(stream, index)
    return index ~= nil and index >= stream:first() and index < stream:size() and stream:hasData(index);
end

-- The tick stream itself, or for a bar stream the given stream.
function selectStream(tickStream, barStream)
    if tickStream:isBar() then
        return barStream;
    end
    return tickStream;
end

-- A bar stream gives its price stream of the given type; a tick stream is that price already.
function getTickStreamOfPriceType(source, priceType)
    if source:isBar() then
        return source[priceType];
    end
    return source;
end

-- Marks a buy (true) or a sell (false) at the newest bar of the source.
function showSignal(isBuy)
    local period = mSource:size() - 1;
    if isBuy then
        mBuySignal:set(period, mSource.low[period], "\225", "Buy");
    else
        mSellSignal:set(period, mSource.high[period], "\226", "Sell");
    end
end

function date2str(date)
    local t = core.dateToTable(date);
    return string.format("%02i/%02i/%04i %02i:%02i:%02i", t.month, t.day, t.year, t.hour, t.min, t.sec);
end
